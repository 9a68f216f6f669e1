/*
 * Fires broadsides from the cannons array. Keys 1 to 3 pick round, chained or shrapnel shot (red,
 * blue or green icon) and put both sides into reload; mouse buttons fire when the side is ready,
 * the ship is not shopping and not boarding. With sideShoot, the left button fires cannons 0..n-1
 * and the right fires n..2n-1; otherwise only the left button fires, the first n cannons, using
 * the right-side reload. Each reload is a coroutine that fills a UI image over timeToReload
 * seconds, and Elve ships skip cannons whose turret is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShipShoot : MonoBehaviour
{
    /// <summary>
    /// Seconds for a full reload, split into 100 waits.
    /// </summary>
    [SerializeField] public float timeToReload = 6;
    [SerializeField] private int bulletType = 1;
    [SerializeField] public float bulletSpeed = 5;
    /// <summary>
    /// Cleared when a side fires or ammo changes; set again only when its reload coroutine
    /// finishes.
    /// </summary>
    [SerializeField] bool rightSideReady = true;
    [SerializeField] bool leftSideReady = true;

    //Objetos
    public bool sideShoot;
    public int damage;
    private Image ammoTypeUI;
    public GameObject[] cannons;
    /// <summary>
    /// cannons needs 2 × this many entries when sideShoot is on, otherwise at least this many.
    /// </summary>
    public int cannonNumberPerSide;
    [SerializeField] private GameObject bullet;
    [SerializeField] private GameObject bulletChained;
    [SerializeField] private GameObject bulletShrapnel;
    public GameObject FX;
    [SerializeField] private Image reloadLeft;
    [SerializeField] private Image reloadRight;
    private ShipMovement shipMovement;
    private BoardingScript boardingScript;



    // Start is called before the first frame update
    void Start()
    {
        // Shopping and boarding state are read from the object named Player, which
        // ShipMovement.Awake names.
        GameObject shipPlayer = GameObject.Find("Player");
        boardingScript = shipPlayer.GetComponent<BoardingScript>();
        shipMovement = shipPlayer.GetComponent<ShipMovement>();
        ammoTypeUI = GameObject.Find("Ammo Type").GetComponent<Image>();
        reloadLeft = GameObject.Find("ReloadTimeLeft").GetComponent<Image>();
        reloadRight = GameObject.Find("ReloadTimeRight").GetComponent<Image>();
        // Starts on round shot with a red icon.
        ammoTypeUI.color = Color.red;
        bulletType = 1;
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
    }

    void Update()
    {
        if (shipMovement.shopping == false)
        {
            // Any ammo key empties both sides and restarts both reloads, even when the same type
            // is chosen again; StopAllCoroutines ends reloads already running.
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                bulletType = 1;
                ammoTypeUI.color = Color.red;
                leftSideReady = false;
                rightSideReady = false;
                StopAllCoroutines();
                StartCoroutine(ReloadLeft());
                StartCoroutine(ReloadRight());
            }

            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                bulletType = 2;
                ammoTypeUI.color = Color.blue;
                leftSideReady = false;
                rightSideReady = false;
                StopAllCoroutines();
                StartCoroutine(ReloadLeft());
                StartCoroutine(ReloadRight());
            }

            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                bulletType = 3;
                ammoTypeUI.color = Color.green;
                leftSideReady = false;
                rightSideReady = false;
                StopAllCoroutines();
                StartCoroutine(ReloadLeft());
                StartCoroutine(ReloadRight());
            }

            if (sideShoot == true)
            {


                if (Input.GetMouseButtonDown(0) && leftSideReady == true && boardingScript.boarding == false)
                {
                    // (float)i / 20 delays each cannon's sound by a further 0.05 s, so four
                    // cannons play at 0, 0.05, 0.1 and 0.15 s, while every bullet spawns in this
                    // frame.
                    for (int i = 0; i < cannonNumberPerSide; i++)
                    {
                        switch (bulletType)
                        {
                            case 1:
                                Shoot(bullet, cannons[i], (float)i / 20);
                                break;
                            case 2:
                                Shoot(bulletChained, cannons[i], (float)i / 20);
                                break;
                            case 3:
                                Shoot(bulletShrapnel, cannons[i], (float)i / 20);
                                break;
                        }
                    }

                    leftSideReady = false;
                    StartCoroutine(ReloadLeft());
                }

                // The right side uses the second half of the array, offset by cannonNumberPerSide.
                if (Input.GetMouseButtonDown(1) && rightSideReady == true && boardingScript.boarding == false)
                {
                    for (int i = 0; i < cannonNumberPerSide; i++)
                    {
                        switch (bulletType)
                        {
                            case 1:
                                Shoot(bullet, cannons[i + cannonNumberPerSide], (float)i / 20);
                                break;
                            case 2:
                                Shoot(bulletChained, cannons[i + cannonNumberPerSide], (float)i / 20);
                                break;
                            case 3:
                                Shoot(bulletShrapnel, cannons[i + cannonNumberPerSide], (float)i / 20);
                                break;
                        }
                    }
                    rightSideReady = false;
                    StartCoroutine(ReloadRight());
                }
            }
            else
            {
                // Without sideShoot the left button fires the first n cannons but uses the
                // right-side flag, reload and image.
                if (Input.GetMouseButtonDown(0) && rightSideReady == true && boardingScript.boarding == false)
                {
                    for (int i = 0; i < cannonNumberPerSide; i++)
                    {

                        if (CompareTag("Elve") == false)
                        {
                            switch (bulletType)
                            {
                                case 1:
                                    Shoot(bullet, cannons[i], (float)i / 20);
                                    break;
                                case 2:
                                    Shoot(bulletChained, cannons[i], (float)i / 20);
                                    break;
                                case 3:
                                    Shoot(bulletShrapnel, cannons[i], (float)i / 20);
                                    break;
                            }
                        }
                        else
                        {
                            // Elve ships play every cannon sound at once, with no stagger.
                            switch (bulletType)
                            {
                                case 1:
                                    Shoot(bullet, cannons[i], 0);
                                    break;
                                case 2:
                                    Shoot(bulletChained, cannons[i], 0);
                                    break;
                                case 3:
                                    Shoot(bulletShrapnel, cannons[i], 0);
                                    break;
                            }
                        }

                    }
                    rightSideReady = false;
                    StartCoroutine(ReloadRight());
                }
            }

        }
    }

    /// <summary>
    /// Plays the cannon's own AudioSource after soundOffset seconds, spawns the bullet at the
    /// cannon's position and rotation with this ship set as launcher, and parents a muzzle effect
    /// to the cannon that is removed after 2 s. For Elve ships each cannon must carry a
    /// PlayerShipTurret, and one marked destroyed by ShipHealth.CrewLeftAlive fires nothing.
    /// </summary>
    void Shoot(GameObject bullet, GameObject cannon, float soundOffset)
    {
        if (CompareTag("Elve"))
        {
            if (cannon.GetComponent<PlayerShipTurret>().destroyed == false)
            {
                cannon.GetComponent<AudioSource>().PlayDelayed(soundOffset);
                GameObject temp = Instantiate(bullet, cannon.transform.position, cannon.transform.rotation);
                temp.GetComponent<BulletScript>().launcher = gameObject;


                Destroy(Instantiate(FX, cannon.transform), 2);
            }
        }
        else
        {
            cannon.GetComponent<AudioSource>().PlayDelayed(soundOffset);
            GameObject temp = Instantiate(bullet, cannon.transform.position, cannon.transform.rotation);
            temp.GetComponent<BulletScript>().launcher = gameObject;


            Destroy(Instantiate(FX, cannon.transform), 2);
        }

    }

    /// <summary>
    /// Fills the image from 0 to 0.99 in 100 waits of timeToReload / 100 s each, so 6 s gives 0.06
    /// s per step; the waits run in scaled time and pause while the shop sets timeScale to 0.
    /// </summary>
    IEnumerator ReloadRight()
    {
        rightSideReady = false;
        float seconds = timeToReload / 100;
        for (int i = 0; i < 100; i++)
        {
            float fractionedFill = (float)i / 100;
            reloadRight.fillAmount = fractionedFill;
            yield return new WaitForSeconds(seconds);
        }
        rightSideReady = true;
    }

    /// <summary>
    /// Same as ReloadRight, but for the left flag and image.
    /// </summary>
    IEnumerator ReloadLeft()
    {
        leftSideReady = false;
        float seconds = timeToReload / 100;
        for (int i = 0; i < 100; i++)
        {
            float fractionedFill = (float)i / 100;
            reloadLeft.fillAmount = fractionedFill;
            yield return new WaitForSeconds(seconds);
        }
        leftSideReady = true;
    }
}
