using UnityEngine;

/// <summary>
/// A city's defense. Only the first time health reaches zero counts: the cannon is destroyed and
/// its fire plays for a few seconds.
/// </summary>
public class CannonHealth : MonoBehaviour
{
    public int health;
    public int maxHealth;
    public GameObject FX;
    public bool destroyed;

    void Awake()
    {
        health = maxHealth;
    }

    public void ReceiveDamage(int damage)
    {
        if (!destroyed)
        {
            health -= damage;
            if (health <= 0)
            {
                destroyed = true;
                GameObject fire = Instantiate(FX, transform.position, Quaternion.identity);
                Destroy(fire, 3f);
            }
        }
    }
}
