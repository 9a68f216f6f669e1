/*
 * Turns this body toward the object named Player with unit torque whenever the signed angle is
 * more than 5 degrees either way. Once the heading is within about 8 degrees (dot above 0.99),
 * angular drag rises to 25 to stop the spin.
 */
using UnityEngine;

public class ElgarAIPrueba : MonoBehaviour
{
    public GameObject player;
    public float angle;
    public Rigidbody2D rb;

    void Start()
    {
        player = GameObject.Find("Player");
    }

    void FixedUpdate()
    {
        angle = Vector2.SignedAngle(transform.up, (player.transform.position - transform.position));
        if (angle < -5) 
        {
            rb.AddTorque(-1);
        }
        else if(angle > 5)
        {
            rb.AddTorque(1);
        }
        if (Vector2.Dot(transform.up.normalized, (player.transform.position - transform.position).normalized) > 0.99f)
        {
            rb.angularDrag = 25;
        }
        else
        {
            rb.angularDrag = 0.25f;
        }
    }
}
