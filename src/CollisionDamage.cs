/*
 * Deals ramming damage when this body hits something tagged Human, Orc, Elve or Dwarf. For a ship
 * with EnemyHealth or ShipHealth, the body must be moving faster than minimumVelocityThresHold.
 * The hit is then graded by the absolute dot product of the two up vectors: below degrees gives
 * full damage, otherwise half. Either grade pushes this body backwards and spawns FX, which is
 * destroyed after three seconds. A target with CannonHealth takes full damage with no speed or
 * angle test.
 */
using UnityEngine;

public class CollisionDamage : MonoBehaviour
{
    Rigidbody2D rb;
    public int damage;
    public float minimumVelocityThresHold;
    public float degrees;
    float cosine;
    public GameObject FX;
    ShipMovement sm;

    private void Awake()
    {
        sm = GetComponent<ShipMovement>();
        rb = GetComponent<Rigidbody2D>();
        //en vez de cambiar de grados a radianes y hacer el coseno, hago directamente el coseno.
        cosine = Mathf.Cos(degrees);
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {

        if (collision.gameObject.CompareTag("Human") || collision.gameObject.CompareTag("Orc") || collision.gameObject.CompareTag("Elve") || collision.gameObject.CompareTag("Dwarf"))
        {
            if (collision.gameObject.GetComponent<EnemyHealth>())
            {

                // Comparing squared values avoids a square root: a threshold of 2 needs
                // sqrMagnitude above 4.
                if (rb.velocity.sqrMagnitude > minimumVelocityThresHold * minimumVelocityThresHold)
                {
                    Debug.Log("dotproduct" + Mathf.Abs(Vector2.Dot(collision.transform.up, transform.up)));
                    // The absolute dot of the headings is 0 for a side-on hit and 1 for a hit
                    // along the same line, and it is compared with degrees itself. With degrees at
                    // 0.5, a perpendicular ram does full damage and a nose-to-tail ram does half.
                    if (Mathf.Abs(Vector2.Dot(collision.transform.up, transform.up)) < degrees)
                    {
                        collision.gameObject.GetComponent<EnemyHealth>().ReceiveDamage(damage, 0);
                        Debug.Log("impacted");
                        // Recoil grows with squared speed: at speed 4, sqrMagnitude 16 gives a
                        // push of 80 backwards along this body's up.
                        rb.AddForce(-transform.up * rb.velocity.sqrMagnitude * 5);
                        Destroy(Instantiate(FX, this.transform.position, Quaternion.identity),3);
                        // ShipMovement is optional. When present, the hit halves realSpeed and
                        // restarts InterpolateSpeeds by name, stopping any running copy first.
                        if(sm != null)
                        {
                            sm.realSpeed /= 2;
                            sm.StopCoroutine("InterpolateSpeeds");
                            sm.StartCoroutine("InterpolateSpeeds");
                        }

                    }
                    else
                    {
                        // Integer division rounds down, so damage 5 deals 2.
                        collision.gameObject.GetComponent<EnemyHealth>().ReceiveDamage(damage / 2, 0);
                        rb.AddForce(-transform.up * rb.velocity.sqrMagnitude*5);
                        Debug.Log("impacted");
                        Destroy(Instantiate(FX, this.transform.position, Quaternion.identity),3);
                    }
                }
            }
            else if (collision.gameObject.GetComponent<ShipHealth>())
            {
                if (rb.velocity.sqrMagnitude > minimumVelocityThresHold * minimumVelocityThresHold)
                {
                    Debug.Log("dotproduct" + Mathf.Abs(Vector2.Dot(collision.transform.up, transform.up)));
                    if (Mathf.Abs(Vector2.Dot(collision.transform.up, transform.up)) < degrees)
                    {
                        collision.gameObject.GetComponent<ShipHealth>().ReceiveDamage(damage, 0);
                        Debug.Log("impacted");
                        rb.AddForce(-transform.up * rb.velocity.sqrMagnitude * 5);
                        Destroy(Instantiate(FX, this.transform.position, Quaternion.identity), 3);
                    }
                    else
                    {
                        Destroy(Instantiate(FX, this.transform.position, Quaternion.identity), 3);
                        // Both pushes are applied in the same physics step from the same velocity,
                        // so a glancing recoil totals four times the squared speed, against five
                        // on a full hit.
                        rb.AddForce(-transform.up * rb.velocity.sqrMagnitude*3);
                        collision.gameObject.GetComponent<ShipHealth>().ReceiveDamage(damage/2, 0);
                        rb.AddForce(-transform.up * rb.velocity.sqrMagnitude);
                        Debug.Log("impacted");
                    }
                }
            }
            else if (collision.gameObject.GetComponent<CannonHealth>())
            {
                collision.gameObject.GetComponent<CannonHealth>().ReceiveDamage(damage);
            }
        }

    }

    void Update()
    {
        
    }
}
