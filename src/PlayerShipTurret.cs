/*
 * Unless destroyed, each frame aims the object's right axis away from the mouse.
 */
using UnityEngine;

public class PlayerShipTurret : MonoBehaviour
{
    public bool destroyed;
    void Update()
    {
        if (!destroyed)
        {
            Vector2 lookDir = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
            transform.right = -lookDir;
        }

    }
}
