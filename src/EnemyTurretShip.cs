/*
 * Each frame, unless flagged destroyed, rotates a turret so its negative local x axis points at
 * the object named Player.
 */
using UnityEngine;

public class EnemyTurretShip : MonoBehaviour
{
    public GameObject target;
    public bool destroyed;

    void Start()
    {
        target = GameObject.Find("Player");
    }

    void Update()
    {
        if (!destroyed && target != null)
            transform.right = -((Vector2)target.transform.position - (Vector2)transform.position);
    }
}
