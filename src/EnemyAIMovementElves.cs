/*
 * Steers an enemy ship each physics step with torque toward a target angle and thrust along its
 * bow, scaled by sail health, with extra thrust in a following wind. The target is a retreat point
 * after eight seconds of island contact, otherwise the player once within agroDistance, otherwise
 * a loop of three waypoints. Within combatDistance it fires every step and aims at the enemy's
 * child object named Culo instead of at the enemy itself.
 */
using UnityEngine;

public class EnemyAIMovementElves : MonoBehaviour
{
    public GameObject ck1;
    public GameObject ck2;
    public GameObject ck3;
    private bool check1 = true;
    public GameObject enemy;
    GameObject player;
    /// <summary>
    /// culo is looked up from enemy on every step while enemy is set.
    /// </summary>
    GameObject culo;
    Rigidbody2D rb, rbEnemy;
    public int sailState;
    Vector2 backPoint;
    public Vector2 movement;
    public Vector3 wind;
    public float speedReduction;
    public float speed;
    public float movementSpeed;
    public float rotationSpeed;
    public float dotProduct;
    public float angle;
    public float compensate;
    public float compensateCombat;
    float time;
    public float combatDistance;
    public float agroDistance;
    public float offset;
    public bool hit;
    public bool hitIsle;
    bool check2;
    bool check3;
    Transform enemyPos;
    bool withoutCrew;
    EnemyHealth enemyHealth;

    void Start()
    {
        enemyHealth = GetComponent<EnemyHealth>();
        player = GameObject.Find("Player");
        rb = GetComponent<Rigidbody2D>();
        sailState = 3;
        hit= false;
    }

    // Update is called once per frame
    void Update()
    {
        if (hit)
        {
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
        // enemy is latched once the player is within agroDistance, and it is not cleared in this
        // class.
        if (enemy == null && player != null && Vector2.Distance(transform.position, player.transform.position) <= agroDistance)
        {
            enemy = player;
        }
        // The float casts avoid integer division: sailHealth 25 of 100 scales torque and thrust to
        // a quarter.
        speedReduction = (float)enemyHealth.sailHealth / (float)enemyHealth.maxSailHealth;

        if (!withoutCrew)
        {
            if (enemyHealth.crewHealth <= 0)
            {
                withoutCrew = true;
            }

            rb.angularDrag = 0.05f;

            // This runs even during a retreat. The enemy needs a direct child named Culo, because
            // Transform.Find returns null otherwise and reading gameObject then throws.
            if (enemy != null)
            {
                enemyPos = enemy.transform;
                culo = enemyPos.Find("Culo").gameObject;
                rbEnemy = enemy.GetComponent<Rigidbody2D>();
            }

            if (enemy != null && !hitIsle)
            {
                if (Vector2.Distance(transform.position, enemyPos.position) <= combatDistance)
                {
                    GetComponent<EnemyAIShoot>().EnemyShoot(2, false);
                    // Inside combat range the ship aims at Culo; outside it, at the enemy itself.
                    angle = Vector2.SignedAngle(transform.up, (culo.transform.position - transform.position));

                }
                else
                {
                    angle = Vector2.SignedAngle(transform.up, (enemyPos.position - transform.position));

                }
                if (Vector2.Distance(transform.position, culo.transform.position) < 5)
                {
                    sailState = 0;

                }
                else
                {
                    sailState = 3;

                }

            }

            else if (ck1 != null && ck2 != null && ck3 != null && !hitIsle)
            {

                // Exactly one flag is true at a time; it selects the waypoint to steer for.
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

                // Within 3 units the target moves on: ck1 to ck2, ck2 to ck3, and ck3 back to ck1.
                // The angle was already taken to the old waypoint this step.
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
            }


            // The branches above require !hitIsle, so this retreat steers for backPoint until the
            // ship is within 1 unit of it.
            if (hitIsle)
            {
                angle = Vector2.SignedAngle(transform.up, backPoint - (Vector2)transform.position);
                if (Vector2.Distance(transform.position, backPoint) < 1)
                {
                    hitIsle = false;
                }
            }


            // Torque is applied outside a ±1 degree dead band. Inside it, compensate drag damps
            // the turn.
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

            // The ship uses full sail only within offset degrees of the target; otherwise it stops
            // and turns in place.
            if (angle < offset && angle > -offset)
            {
                sailState = 3;
            }
            else
            {
                sailState = 0;
            }

            // For example, movementSpeed 2 at sailState 3 gives speed 6.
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

        if (!withoutCrew)
        {
            // A positive dot with WindScript.windDirection means the wind has a component along
            // the bow.
            dotProduct = Vector3.Dot(WindScript.windDirection, transform.up);

            if (dotProduct > 0)
            {
                // A following wind multiplies the push by (1 + dot), so a dot of 0.5 gives 1.5
                // times the base. A head wind leaves the base push unchanged.
                rb.AddForce(transform.up * speed * dotProduct * speedReduction + speed * transform.up * speedReduction);
            }
            if (dotProduct <= 0)
            {
                rb.AddForce(transform.up * speed * speedReduction);
            }
        }
    }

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
