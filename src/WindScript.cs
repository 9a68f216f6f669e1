/*
 * Turns this body by random torque every repeatRate seconds after time. Each frame it publishes
 * its up vector as static windDirection and points the brujula compass the same way.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindScript : MonoBehaviour {
    Rigidbody2D rb;
    public float time;
    public float repeatRate;
    public static Vector3 windDirection;
    public static float windForce;
    public RectTransform brujula;

    private void Awake()
    {
        brujula = GameObject.FindGameObjectWithTag("Brujula").GetComponent<RectTransform>();
        rb = GetComponent<Rigidbody2D>();
        InvokeRepeating("ApplyRotation", time, repeatRate);
    }

    void Update()
    {
        windDirection = transform.up;
        brujula.up = transform.up;
    }
    void ApplyRotation()
    {
        rb.AddTorque(Random.Range(-10, 10));
        // The integer Range excludes its maximum, so windForce is 1 to 9.
        windForce = Random.Range(1, 10);
    }
}
