/*
 * Steers an enemy ship by torque toward a target angle and thrust along its bow, both scaled by
 * sail health. The target is a retreat point set by Update after eight seconds of island contact,
 * otherwise the player once within agroDistance, otherwise a loop of three waypoints. Within
 * combatDistance it turns a side toward the enemy and fires when either side lines up within 1
 * degree. The branches set angle, and a shared tail turns it into torque, sail state and thrust,
 * with extra thrust for a following wind.
 */
using UnityEngine;

public class EnemyAIMovement : MonoBehaviour
{
    public GameObject enemy;
    GameObject player;
    public GameObject ck1;
    public GameObject ck2;
    public GameObject ck3;
    public bool check1 = true;
    Rigidbody2D rb;
    public int sailState;
    Vector2 backPoint;
    public Vector2 movement;
    public Vector3 wind;
    public float movementSpeed;
    public float speedReduction;
    public float speed = 1;
    public float rotationSpeed;
    public float dotProduct;
    public float angle;
    public float angleFight;
    public float compensate;
    public float compensateCombat;
    float time;
    public float combatDistance;
    public float agroDistance;
    public float angleRight;
    public float angleLeft;
    public float offset;
    public bool withoutCrew;
    EnemyHealth enemyHealth;
    Transform enemyPos;
    public bool hit;
    /// <summary>
    /// hasShoot is set by the first broadside, and nothing in this class clears it.
    /// </summary>
    public bool hasShoot;
    public bool hitIsle;
    public bool check2;
    public bool check3;

    void Start()
    {
        enemyHealth = GetComponent<EnemyHealth>();
        player = GameObject.Find("Player");
        rb = GetComponent<Rigidbody2D>();
        sailState = 3;
        hit = false;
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
        if (enemy == null && player != null && Vector2.Distance(transform.position, player.transform.position) <= agroDistance)
        {
            enemy = player;
        }
        // sailHealth 50 of 100 gives 0.5, halving both torque and thrust; the float casts avoid
        // integer division.
        speedReduction = (float)enemyHealth.sailHealth / (float)enemyHealth.maxSailHealth;

        if (!withoutCrew)
        {
            if (enemyHealth.crewHealth <= 0)
            {
                withoutCrew = true;
            }

            rb.angularDrag = 0.05f;


            if (enemy != null && !hitIsle)
            {
                enemyPos = enemy.transform;
                if (Vector2.Distance(transform.position, enemyPos.position) <= combatDistance)
                {
                    // These are unsigned angles from each side of the ship to the enemy; the
                    // smaller one marks the nearer side.
                    angleRight = Mathf.Abs(Vector2.SignedAngle(transform.right, (enemyPos.position - transform.position)));
                    angleLeft = Mathf.Abs(Vector2.SignedAngle(-transform.right, (enemyPos.position - transform.position)));

                    // Signed, so until the first shot the ship turns the short way to bring the
                    // nearer beam to bear.
                    if (angleRight < angleLeft && !hasShoot)
                    {
                        angle = Vector2.SignedAngle(transform.right, (enemyPos.position - transform.position));
                    }
                    if (angleRight >= angleLeft && !hasShoot)
                    {
                        angle = Vector2.SignedAngle(-transform.right, (enemyPos.position - transform.position));
                    }

                    // After firing, angle becomes the other side's unsigned angle, near 180. That
                    // drives positive torque, which keeps the ship turning until the opposite side
                    // comes round. The second argument is true for the -right side and false for
                    // the right side.
                    if (angleLeft < 1)
                    {
                        GetComponent<EnemyAIShoot>().EnemyShoot(1, true);
                        rb.angularDrag = compensateCombat;
                        angle = angleRight;
                        hasShoot = true;
                    }
                    if (angleRight < 1)
                    {
                        GetComponent<EnemyAIShoot>().EnemyShoot(1, false);
                        rb.angularDrag = compensateCombat;
                        angle = angleLeft;
                        hasShoot = true;
                    }

                }
                else
                {
                    // Outside combat range the ship heads straight for the enemy.
                    angle = Vector2.SignedAngle(transform.up, (enemyPos.position - transform.position));
                }

            }
            else if(!hitIsle && ck1 != null && ck2 != null && ck3 != null)
            {

                // Exactly one flag is true at a time, and the target waypoint advances in a loop
                // once the ship is within 3 units of it.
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

                if (angle < offset && angle > -offset)
                {
                    sailState = 3;
                }
                else
                {
                    sailState = 0;
                }
            }

            // The chase and patrol branches require !hitIsle, so this retreat to the point 6 units
            // behind the old bow holds until the ship is within 1 unit of it.
            if (hitIsle)
            {
                angle = Vector2.SignedAngle(transform.up, backPoint - (Vector2)transform.position);
                if (Vector2.Distance(transform.position, backPoint) < 1)
                {
                    hitIsle = false;
                }
            }


            // This tail is shared by every branch: torque is applied outside a ±1 degree dead
            // band, and compensate drag damps the turn inside it.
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

            // With offset 20, an angle of 30 stops the ship so it turns in place before sailing.
            if (angle < offset && angle > -offset)
            {
                sailState = 3;
            }
            else
            {
                sailState = 0;
            }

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
            // windDirection is a static field shared through WindScript. A positive dot means the
            // wind has a component along the bow.
            dotProduct = Vector3.Dot(WindScript.windDirection, transform.up);

            if (dotProduct > 0)
            {
                // A following wind adds speed × speedReduction × dot on top of the base push, so a
                // dot of 0.5 gives 1.5 times the base. A head wind only leaves the base push, with
                // no penalty.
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
