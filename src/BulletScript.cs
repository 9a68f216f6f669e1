using UnityEngine;

/// <summary>
/// A cannonball: flies along -right at its launcher's bulletSpeed and damages what it hits by its
/// type (0 normal, 1 chained, 2 shrapnel). Removed after three seconds if it hits nothing.
/// </summary>
public class BulletScript : MonoBehaviour
{
    public int damage;
    public int type;
    public GameObject launcher;

    void Start()
    {
        float speed = launcher.GetComponent<ShipShoot>() ? launcher.GetComponent<ShipShoot>().bulletSpeed : launcher.GetComponent<EnemyAIShoot>().bulletSpeed;
        GetComponent<Rigidbody2D>().velocity = -transform.right * speed;
        Destroy(gameObject, 3);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        GameObject target = collision.gameObject;
        if (target == launcher)
        {
            return;
        }
        if (target.GetComponent<EnemyHealth>())
        {
            target.GetComponent<EnemyHealth>().ReceiveDamage(damage, type);
        }
        else if (target.GetComponent<ShipHealth>())
        {
            target.GetComponent<ShipHealth>().ReceiveDamage(damage, type);
        }
        else if (target.GetComponent<CannonHealth>())
        {
            target.GetComponent<CannonHealth>().ReceiveDamage(damage);
        }
        else if (target.GetComponent<Engine>())
        {
            target.GetComponent<Engine>().ReceiveDamage(damage);
        }
        else
        {
            return;
        }
        Destroy(gameObject);
    }
}
