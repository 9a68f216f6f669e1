/*
 * Steers an AI ship with physics: every FixedUpdate picks a heading angle, turns toward it with
 * torque and pushes forward with a force. The heading comes from one of three sources. While it
 * has a target, it aims at the nearer of the target's "Right"/"Left" child markers. With no
 * target, it follows a loop of three waypoints. After 8 seconds touching an island, it aims at a
 * point 6 units astern. Sail health from EnemyHealth scales both turning and thrust, and thrust
 * gains a bonus when the bow points along WindScript.windDirection. Collision and trigger
 * callbacks only set flags that FixedUpdate reads and clears.
 */
using UnityEngine;

public class EnemyAIOrcs : MonoBehaviour
{
    public GameObject ck1;
    public GameObject ck2;
    public GameObject ck3;
    /// <summary>
    /// check1, check2 and check3 say which waypoint is the current goal; every transition sets
    /// exactly one of them, starting with ck1.
    /// </summary>
    bool check1 = true;

    public GameObject enemy;
    GameObject player;



    private Rigidbody2D rb;
    private Vector2 backPoint;

    /// <summary>
    /// Sail codes map to speed as 0 = stop, 1 = 0.5x, 2 = 2x and 3 = 3x movementSpeed.
    /// </summary>
    public int sailState;
    public float dotProduct;
    public float speedReduction;
    public float speed;
    public float movementSpeed;
    public float rotationSpeed;
    public float angle;
    public float compensate;
    /// <summary>
    /// Seconds of unbroken contact with an island; OnCollisionExit2D resets it to 0.
    /// </summary>
    float time;
    public float agroDistance;



    public float offset;
    Transform enemyPos;
    Transform rightEnemy;
    Transform leftEnemy;

    public bool hit;
    public bool hitIsle;
    bool check2;
    bool check3;
    bool right;
    bool left;
    public bool hitEnemy;

    public bool withoutCrew;





    EnemyHealth enemyHealth;
    // Start is called before the first frame update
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
            // After more than 8 seconds stuck on an island, the ship switches to backing off
            // toward a point 6 units behind its current bow direction.
            if (time > 8)
            {
                hitIsle = true;
                backPoint = transform.position - transform.up * 6;
                time = 0;
            }


        }




    }
    private void FixedUpdate()
    {
        // The player becomes the target once within agroDistance; nothing here clears the target,
        // so the chase continues past that range.
        if (enemy == null && player != null && Vector2.Distance(transform.position, player.transform.position) <= agroDistance)
        {
            enemy = player;
        }
        if (enemy != null)
        {
            enemyPos = enemy.transform;
            rightEnemy = enemy.transform.Find("Right");
            leftEnemy = enemy.transform.Find("Left");
        }
        // Sail damage scales turning and thrust, e.g. 50 of 100 sail health gives 0.5, halving
        // both.
        speedReduction = (float)enemyHealth.sailHealth / (float)enemyHealth.maxSailHealth;

        if (!withoutCrew)
        {
            if(enemyHealth.crewHealth <= 0)
            {
                withoutCrew = true;
            }

            // Angular drag is reset every step so the raised value below applies only while the
            // ship is lined up.
            rb.angularDrag = 0.05f;
            if (enemy != null && !hitIsle)
            {

                // Asks for a chained-shot volley (type 2) from the right side on every step;
                // EnemyAIShoot ignores the call until that side has reloaded.
                GetComponent<EnemyAIShoot>().EnemyShoot(2, false);
                // Aims at the closer side marker so the ship comes alongside; once its trigger has
                // touched an object tagged for that side, it aims at the target's centre instead.
                if (Vector2.Distance(transform.position, rightEnemy.transform.position) < Vector2.Distance(transform.position, leftEnemy.transform.position))
                {
                    angle = Vector2.SignedAngle(transform.up, rightEnemy.transform.position - transform.position);
                    if (right)
                    {
                        angle = Vector2.SignedAngle(transform.up, enemyPos.transform.position - transform.position);
                    }

                }
                else
                {
                    angle = Vector2.SignedAngle(transform.up, leftEnemy.transform.position - transform.position);
                    if (left)
                    {
                        angle = Vector2.SignedAngle(transform.up, enemyPos.transform.position - transform.position);
                    }
                }
                // Bumping into something with the target's tag clears both side flags, so the ship
                // goes back to seeking a side marker.
                if (hitEnemy)
                {
                    right = false;

                    left = false;
                    hitEnemy = false;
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
                if (angle < offset && angle > -offset) { sailState = 3; }
                else { sailState = 0; }

                if (sailState == 0) { speed = 0; }
                if (sailState == 1) { speed = 0.5f * movementSpeed; }
                if (sailState == 2) { speed = 2f * movementSpeed; }
                if (sailState == 3) { speed = 3f * movementSpeed; }
            }
            else if (!hitIsle && ck1 != null && ck2 != null && ck3 != null)
            {
                // If the ship is near no waypoint, angle keeps its previous value from this block.
                if (check1 && !check2 && !check3)
                {
                    angle = Vector2.SignedAngle(transform.up, ck1.transform.position - transform.position);
                }
                if (!check1 && check2 && !check3)
                {
                    angle = Vector2.SignedAngle(transform.up, ck2.transform.position - transform.position);
                }
                if (!check1 && !check2 && check3)
                {
                    angle = Vector2.SignedAngle(transform.up, ck3.transform.position - transform.position);
                }

                // Each test runs whatever the current goal is, so passing within 3 units of any
                // waypoint switches the goal to the next one in the loop ck1, ck2, ck3, ck1.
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

            if (hitIsle)
            {

                // The back-off point ends once the ship is within 1 unit of it, handing control
                // back to chasing or patrolling.
                angle = Vector2.SignedAngle(transform.up, backPoint - (Vector2)transform.position);

                if (Vector2.Distance(transform.position, backPoint) < 1)
                {

                    hitIsle = false;

                }

            }

            // This shared steering runs after whichever branch set angle, so during a chase it
            // replaces the sail state chosen above: full sail within offset degrees, half sail
            // otherwise.
            if (angle < -1)
            {
                rb.AddTorque(-rotationSpeed * speedReduction);

            }
            if (angle > 1)
            {
                rb.AddTorque(rotationSpeed * speedReduction);

            }
            // Within ±1 degree no torque is added and angular drag is raised to compensate,
            // damping leftover spin.
            if (angle < 1 && angle > -1)
            {
                rb.angularDrag = compensate;
            }
            if (angle < offset && angle > -offset) { sailState = 3; }
            else { sailState = 1; }

            if (sailState == 0) { speed = 0; }
            if (sailState == 1) { speed = 0.5f * movementSpeed; }
            if (sailState == 2) { speed = 2f * movementSpeed; }
            if (sailState == 3) { speed = 3f * movementSpeed; }


        }



        if (!withoutCrew)
        {
            // The bonus applies only when facing with the wind. For example, with speed 3,
            // speedReduction 0.5 and dot 0.5, the wind force is 1.5 × 1.5 = 2.25, plus the base
            // 1.5 below, for 3.75 in total; with dot at or below 0 only the base 1.5 applies.
            dotProduct = Vector3.Dot(WindScript.windDirection, transform.up);

            if (dotProduct > 0)
            {
                rb.AddForce(transform.up * speed * dotProduct * speedReduction + speed * transform.up * speedReduction);
            }

            rb.AddForce(transform.up * speed * speedReduction);
        }




    }

    private void OnTriggerEnter2D(Collider2D collision)
    {


        // Side triggers tagged "Right" or "Left" latch their flag until a collision with the
        // target clears it.
        if (collision.gameObject.tag == "Right")
        {
            right = true;
        }
        if (collision.gameObject.tag == "Left")
        {
            left = true;
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (enemy != null)
        {
            // Any object sharing the target's tag counts as a hit on the target.
            if (collision.gameObject.tag == enemy.tag)
            {
                hitEnemy = true;
            }

        }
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
