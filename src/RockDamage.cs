/*
 * Destroys itself three seconds after spawning, or on hitting a Player-tagged object, to which it
 * first passes its damage and type through ShipHealth.ReceiveDamage.
 */
using UnityEngine;

public class RockDamage : MonoBehaviour
{
    public int  damage;
    public int type;

    public GameObject rock;
    private int rockfdamage;

    private Rigidbody2D rb;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        Destroy(this.gameObject, 3);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Collisions with an object named like the rock reference are ignored.
        if (rock.gameObject.name == null || collision.gameObject.name != rock.gameObject.name)
        {
            if (collision.gameObject.CompareTag("Player"))
            {
                collision.gameObject.GetComponent<ShipHealth>().ReceiveDamage(damage, type);
                Destroy(this.gameObject);
            }
        }
        
    }
}
