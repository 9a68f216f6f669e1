/*
 * Update samples the Horizontal and Vertical axes, and FixedUpdate sets the Rigidbody2D velocity
 * directly to those axes times moveSpeed, with no acceleration.
 */
using UnityEngine;

public class MoveScript : MonoBehaviour
{
    public float moveSpeed = 5f;
    float dirX;
    float dirY;

    Rigidbody2D rb;
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        dirX = Input.GetAxis("Horizontal");
        dirY = Input.GetAxis("Vertical");

    }
    private void FixedUpdate()
    {
        rb.velocity = new Vector2(dirX*moveSpeed, dirY*moveSpeed);
            
    }
}
