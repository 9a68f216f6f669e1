/*
 * An engine part with its own health. The first time its health drops to zero or below, it shows a
 * fire effect for 3 seconds and deals 50 normal damage to the parent ship's EnemyHealth; later
 * hits are ignored.
 */
using UnityEngine;

public class Engine : MonoBehaviour
{
    public int engineHealth;
    public int engineMaxHealth;
    public GameObject FX;
    bool destroyed;

    void Awake()
    {
        engineHealth = engineMaxHealth;
    }
    public void ReceiveDamage(int damage)
    {
        if (!destroyed)
        {
            engineHealth -= damage;
            if (engineHealth <= 0)
            {
                destroyed = true;
                GameObject fire = Instantiate(FX, transform.position, Quaternion.identity);
                Destroy(fire, 3f);

                GetComponentInParent<EnemyHealth>().ReceiveDamage(50,0);
            }
        }
    }


}
