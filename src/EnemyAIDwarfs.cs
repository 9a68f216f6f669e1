/*
 * Drives an enemy ship each physics step with torque toward a target angle and thrust along its
 * bow, both scaled by the engine's health ratio. The target is chosen in this order: a retreat
 * point set by Update after long island contact, then the player once within agroDistance, then a
 * loop of three waypoints. Within combatDistance it fires every step and sets its sails by
 * comparing the enemy's speed with its own. When crew health reaches zero it stops steering and
 * pushing for good.
 */
using UnityEngine;

public class EnemyAIDwarfs : MonoBehaviour
{
    public GameObject ck1;
    public GameObject ck2;
    public GameObject ck3;
    private bool check1 = true;
    public GameObject enemy;
    GameObject player;
    /// <summary>
    /// rbEnemy is refreshed from enemy whenever enemy is set, and it is read only in combat range.
    /// </summary>
    Rigidbody2D rb, rbEnemy;
    Vector2 backPoint;
    /// <summary>
    /// sailState picks the speed multiplier at the end of FixedUpdate: 0 stops, 1 is half, 2 double
    /// and 3 triple movementSpeed.
    /// </summary>
    public int sailState;
    public float speedReduction;
    public float speed;
    public float movementSpeed;
    public float rotationSpeed;
    public float angle;
    public float angleCombat;
    public float compensate;
    public float compensateCombat;
    public float combatDistance;
    public float agroDistance;
    public float offset;
    float time;
    public bool hit;
    public bool hitIsle;
    bool check2;
    bool check3;
    public bool withoutCrew;
    EnemyHealth enemyHealth;
    Transform enemyPos;
    Engine engine;

    void Start()
    {
        enemyHealth = GetComponent<EnemyHealth>();
        player = GameObject.Find("Player");
        engine = GetComponentInChildren<Engine>();
        rb = GetComponent<Rigidbody2D>();
        sailState = 3;
        hit = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (hit)
        {
            // Time is reset when contact ends, so only 8 seconds of one contact with an island
            // make the ship back off to a point 6 units behind its bow.
            time += Time.deltaTime;
            if (time > 8)
            {
                hitIsle = true;
                backPoint = transform.position - transform.up * 6;
                time = 0;
            }
        }
    }

    void FixedUpdate()
    {
        // enemy is latched the first time the player comes within agroDistance and is not cleared
        // in this class, so the chase goes on after the player leaves that range.
        if (enemy == null && player != null && Vector2.Distance(transform.position, player.transform.position) <= agroDistance)
        {
            enemy = player;
        }
        // The float casts avoid integer division: engineHealth 30 of 60 gives 0.5, which halves
        // both torque and thrust.
        speedReduction = (float)engine.engineHealth / (float)engine.engineMaxHealth;

        if (enemy != null)
        {
            enemyPos = enemy.transform;
            rbEnemy = enemy.GetComponent<Rigidbody2D>();
        }

        // Once withoutCrew is true, this block and the thrust below are skipped on every later
        // step, so the ship just drifts.
        if (!withoutCrew)
        {
            if (enemyHealth.crewHealth <= 0)
            {
                withoutCrew = true;
            }

            // Low drag is restored every step. compensate is applied only inside the ±1 degree
            // dead band, to damp the turn once it is on target.
            rb.angularDrag = 0.05f;

            if (enemy != null && !hitIsle)
            {

                if (Vector2.Distance(transform.position, enemyPos.position) <= combatDistance)
                {
                    // This is called on every physics step while the enemy is in range.
                    GetComponent<EnemyAIShoot>().EnemyShoot(1, false);

                    angleCombat = Vector2.SignedAngle(transform.up, (enemyPos.position - transform.position));

                    // An angle of exactly ±1 degree gets neither torque nor the compensate drag.
                    if (angleCombat < -1)
                    {
                        rb.AddTorque(-rotationSpeed * speedReduction);
                    }
                    if (angleCombat > 1)
                    {
                        rb.AddTorque(rotationSpeed * speedReduction);
                    }
                    if (angleCombat < 1 && angleCombat > -1)
                    {
                        rb.angularDrag = compensate;
                    }

                    // The ship uses half sail while the enemy is faster and stops otherwise, so it
                    // keeps pace instead of overtaking.
                    if (rbEnemy.velocity.magnitude > rb.velocity.magnitude)
                    {
                        sailState = 1;
                    }
                    else
                    {
                        sailState = 0;
                    }
                }
                else
                {
                    sailState = 3;

                    angle = Vector2.SignedAngle(transform.up, (enemyPos.position - transform.position));

                    if (angle < -1)
                    {
                        rb.AddTorque(-rotationSpeed * speedReduction);
                    }
                    if (angle > 1)
                    {
                        rb.AddTorque(rotationSpeed * speedReduction);
                    }
                    if (angle < 1 && angle > -1)
                    {
                        rb.angularDrag = compensate;
                    }

                    // Full sail is set only when the ship points within offset degrees of the
                    // target; otherwise it stops and turns in place. With offset 20, an angle of
                    // 30 stops the ship.
                    if (angle < offset && angle > -offset)
                    {
                        sailState = 3;
                    }
                    else
                    {
                        sailState = 0;
                    }
                }
            }
            else if (!hitIsle && ck1 != null && ck2 != null && ck3 != null)
            {

                // Exactly one of the three flags is true at a time. The angle is taken to the
                // current waypoint before arrival is checked, so a newly chosen waypoint steers
                // the ship from the next step.
                if (check1 && !check2 && !check3)
                {
                    angle = Vector2.SignedAngle(transform.up, (ck1.transform.position - transform.position));
                }
                if (!check1 && check2 && !check3)
                {
                    angle = Vector2.SignedAngle(transform.up, (ck2.transform.position - transform.position));
                }
                if (!check1 && !check2 && check3)
                {
                    angle = Vector2.SignedAngle(transform.up, (ck3.transform.position - transform.position));
                }

                // Within 3 units of a waypoint the target moves on: ck1 to ck2, ck2 to ck3, and
                // ck3 back to ck1.
                if (Vector2.Distance(transform.position, ck1.transform.position) < 3)
                {
                    check1 = false;
                    check2 = true;
                    check3 = false;
                }
                if (Vector2.Distance(transform.position, ck2.transform.position) < 3)
                {
                    check1 = false;
                    check2 = false;
                    check3 = true;
                }
                if (Vector2.Distance(transform.position, ck3.transform.position) < 3)
                {
                    check1 = true;
                    check2 = false;
                    check3 = false;
                }
                if (angle < -1)
                {
                    rb.AddTorque(-rotationSpeed * speedReduction);
                }
                if (angle > 1)
                {
                    rb.AddTorque(rotationSpeed * speedReduction);
                }
                if (angle < 1 && angle > -1)
                {
                    rb.angularDrag = compensate;
                }

                if (angle < offset && angle > -offset)
                {
                    sailState = 3;
                }
                else
                {
                    sailState = 0;
                }
            }

            // The chase and patrol branches both require !hitIsle, so this retreat takes over
            // until the ship is within 1 unit of backPoint.
            if (hitIsle)
            {
                // backPoint lies behind the bow when it is set, so this angle starts near 180.
                // Thrust acts only along up, so the ship stops and turns until it is within
                // offset, then sails to the point.
                angle = Vector2.SignedAngle(transform.up, backPoint - (Vector2)transform.position);
                if (Vector2.Distance(transform.position, backPoint) < 1)
                {
                    hitIsle = false;
                }


                if (angle < -1)
                {
                    rb.AddTorque(-rotationSpeed * speedReduction);
                }
                if (angle > 1)
                {
                    rb.AddTorque(rotationSpeed * speedReduction);
                }
                if (angle < 1 && angle > -1)
                {
                    rb.angularDrag = compensate;
                }

                if (angle < offset && angle > -offset)
                {
                    sailState = 3;
                }
                else
                {
                    sailState = 0;
                }
            }

            // For example, movementSpeed 2 at sailState 3 gives speed 6; with speedReduction 0.5
            // the force below is 3.
            if (sailState == 0)
            {
                speed = 0;
            }
            if (sailState == 1)
            {
                speed = 0.5f * movementSpeed;
            }
            if (sailState == 2)
            {
                speed = 2f * movementSpeed;
            }
            if (sailState == 3)
            {
                speed = 3f * movementSpeed;
            }
        }

        // withoutCrew is checked again because it may have been set earlier in this same step.
        if (!withoutCrew)
        {
            rb.AddForce(transform.up * speed * speedReduction);
        }
    }

    /// <summary>
    /// The contact handlers toggle hit (ending contact also resets the time), and Update decides
    /// when to back off.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Isle"))
        {
            hit = true;
        }
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Isle"))
        {
            hit = false;
            time = 0;
        }
    }
}
