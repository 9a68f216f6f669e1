/*
 * Each physics step, turns this object so its up axis points from the Player-tagged object toward
 * the Pointer-tagged one.
 */
using UnityEngine;

public class point : MonoBehaviour
{
    public GameObject pointer;
    public GameObject player;
    void Start()
    {
        pointer = GameObject.FindGameObjectWithTag("Pointer");
        player = GameObject.FindGameObjectWithTag("Player");
    }
    void FixedUpdate()
    {
        transform.up = pointer.transform.position - player.transform.position;
    }
}
