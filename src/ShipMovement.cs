/*
 * Drives the player ship. W and S step a sail state between 0 and 3, and a coroutine ramps
 * realSpeed toward a target derived from it; FixedUpdate pushes the Rigidbody2D along transform.up
 * with that speed, scaled by wind alignment and by sail or engine health, applies A/D torque and
 * moves the camera over the ship. While shopping is true, movement input is ignored and the ship
 * is held still. It reads and writes the ShipHealth on the same object and renames its object to
 * Player, the name other scripts look it up by.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShipMovement : MonoBehaviour
{
    //------------------------------------

    //Componentes propios del juego, esto no hay que tocarlo demasiado
    ShipHealth sh;
    private Rigidbody2D rb;
    /// <summary>
    /// Ranges 0 to 3; sets the target speed in InterpolateSpeeds and the sprites in
    /// ShipHealth.ChangeSpriteDamaged.
    /// </summary>
    public int sailState;
    /// <summary>
    /// Forward force magnitude, ramped by InterpolateSpeeds and zeroed while shopping.
    /// </summary>
    public float realSpeed;
    public Vector2 movement;
    public Vector3 wind;
    public float dotProduct;
    /// <summary>
    /// Angular drag used when neither A nor D is held, to damp spinning.
    /// </summary>
    public float compensate;
    public GameObject cameraObject;
    public int lastSailState;
    public bool shopping;

    //------------------------------------

    //Velocidades
    public float affectedByWind =1f;
    public float speed = 70;
    public float rotationSpeed = 100;
    /// <summary>
    /// Current-to-max health ratio recomputed each frame, from the engine for Dwarf ships and from
    /// the sails for others.
    /// </summary>
    public float speedReduction = 1f;
    public float timeToChangeSpeed = 2f;

    [Header("SailsSprites")]

    public GameObject sails;
    public SpriteRenderer sailsShadow;
    public SpriteRenderer sailSprite;
    public AudioSource oleaje;
    public Engine engine;



    private void Awake()
    {
        sh = GetComponent<ShipHealth>();
        // ShipShoot, ShopGameObject and ShopScript find the ship by this name in their Start,
        // which runs after Awake.
        gameObject.name = "Player";
        sailSprite = sails.GetComponent<SpriteRenderer>();
        cameraObject = GameObject.FindGameObjectWithTag("MainCamera");
        rb = GetComponent<Rigidbody2D>();
        sailState = 0;
        lastSailState = 0;
        sailSprite.sprite = null;
        sailsShadow.sprite = null;
        // The wave sound is this object's own AudioSource, replacing any inspector value.
        oleaje = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (shopping == false)
        {
            if (Input.GetKeyDown(KeyCode.W))
            {
                // lastSailState is stored before stepping so ChangeSpriteDamaged can detect a drop
                // from 2 to 1; the ramp is stopped and restarted by name, which works because it
                // is also started by name.
                if (sailState < 3)
                {
                    lastSailState = sailState;
                    sailState++;
                    sh.ChangeSpriteDamaged();
                    StopCoroutine("InterpolateSpeeds");
                    StartCoroutine("InterpolateSpeeds");
                }
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                if (sailState > 0)
                {
                    lastSailState = sailState;
                    sailState--;
                    sh.ChangeSpriteDamaged();
                    StopCoroutine("InterpolateSpeeds");
                    StartCoroutine("InterpolateSpeeds");
                }
            }

            if (CompareTag("Dwarf"))
            {
                speedReduction = (float)engine.engineHealth / (float)engine.engineMaxHealth;
            }
            else
            {
                speedReduction = (float)sh.sailHealth / (float)sh.maxSailHealth;
            }
        }
        // Holding Q, even while shopping, sets all three pools to max and refills the bars every
        // frame.
        if (Input.GetKey(KeyCode.Q) == true)
        {
            sh.sailHealth = sh.maxSailHealth;
            sh.hullHealth = sh.maxHullHealth;
            sh.crewHealth = sh.maxCrewHealth;
            sh.UpdateUI();
        }

        // Holding R adds 20 sail health only when sails are exactly 0.
        if (Input.GetKey(KeyCode.R) == true)
        {
            if (sh.sailHealth == 0)
            {
                sh.sailHealth += 20;
            }
        }

    }

    void FixedUpdate()
    {
        if (shopping == false)
        {
            // Drag is set to 0.25 each step and switched to compensate only when neither A nor D
            // is held; both else-branches test that same case.
            rb.angularDrag = 0.25f;
            if (Input.GetKey(KeyCode.A))
            {
                rb.AddTorque(rotationSpeed);
            }
            else
            {

                if (Input.GetKey(KeyCode.D) == false)
                {
                    rb.angularDrag = compensate;
                }
            }

            if (Input.GetKey(KeyCode.D))
            {

                rb.AddTorque(-rotationSpeed);
            }
            else
            {
                if (Input.GetKey(KeyCode.A) == false)
                {
                    rb.angularDrag = compensate;
                }
            }

            //por si mueres pulsa B o Z y te desatoras del sitio
            if (Input.GetKey(KeyCode.B))
            {

                rb.AddForce(-transform.up * 3);
            }

            if (Input.GetKey(KeyCode.Z))
            {
                rb.AddForce(transform.up * 100);
            }



            //------------------------------------------Magia negra para evitar velocidad sin velas

            dotProduct = Vector3.Dot(WindScript.windDirection, transform.up);
            // The dot product is positive when the heading has a component along the wind.
            // Downwind, non-Dwarf ships get realSpeed × dot × affectedByWind × speedReduction plus
            // a base realSpeed: realSpeed 140, dot 0.5 and both factors 1 give 70 + 140 = 210.
            if (dotProduct>0)
            {
                // Dwarf ships ignore the wind: in both branches the force is realSpeed ×
                // speedReduction plus realSpeed.
                if (CompareTag("Dwarf"))
                {
                    rb.AddForce(transform.up * realSpeed * speedReduction + (realSpeed * transform.up));
                }
                else
                {
                    rb.AddForce(transform.up * realSpeed * dotProduct * affectedByWind * speedReduction + (realSpeed * transform.up));

                } 

            }

            // Across or against the wind, non-Dwarf ships get only the base realSpeed, so sail
            // damage has no effect there.
            if (dotProduct <= 0)
            {

                if (CompareTag("Dwarf"))
                {
                    rb.AddForce(transform.up * realSpeed * speedReduction + (realSpeed * transform.up));
                }
                else
                {
                    rb.AddForce(transform.up * realSpeed);

                }

            }
            // The camera follows in FixedUpdate at a fixed z of -14.
            cameraObject.transform.position = new Vector3(transform.position.x, transform.position.y, -14);

        }
        else
        {
            // Each physics step while shopping stops the ramp and zeroes speed and velocity.
            StopCoroutine("InterpolateSpeeds");
            realSpeed = 0;
            rb.velocity = Vector2.zero;
        }

    }

    /// <summary>
    /// The target is speed × sailState; the 0.02 step is multiplied by 6 for state 0, 2 for state 2
    /// and 3 for state 3, and applied every 0.1 s of scaled time, so it halts while timeScale is 0.
    /// With speed 70, going from state 1 to 2 sets a target of 140 in steps of 0.04: 1750 steps,
    /// about 175 s.
    /// </summary>
    IEnumerator InterpolateSpeeds()
    {
        Debug.Log("Start");
        float wantedSpeed = speed;
        float interpolateValue = 0.02f;

        if (sailState == 0)
        {
            wantedSpeed *= 0;
            interpolateValue *= 6;
        }
        if (sailState == 1)
        {
            wantedSpeed *= 1;
        }
        if (sailState == 2)
        {
            wantedSpeed *= 2;
            interpolateValue *= 2;
        }
        if (sailState == 3)
        {
            wantedSpeed *= 3;
            interpolateValue *= 3;
        }

        // Direction comes from comparing realSpeed with the target, so a ramp that was cut short
        // or zeroed in the shop still heads for it. The last step can overshoot by up to one step.
        if (realSpeed > wantedSpeed)
        {
            for (int i = 0; realSpeed > wantedSpeed; i++)
            {
                realSpeed -= interpolateValue;
                yield return new WaitForSeconds(0.1f);
            }
        }
        else
        {
            for (int i = 0; realSpeed < wantedSpeed; i++)
            {
                realSpeed += interpolateValue;
                yield return new WaitForSeconds(0.1f);
            }
        }

    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
    }

}
