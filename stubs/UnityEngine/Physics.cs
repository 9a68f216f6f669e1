// A stand-in for the Unity engine, not Unity: plain 2D physics. Bodies are integrated each fixed
// step; circles that start to overlap get the trigger or collision messages, and a trigger pair gets
// OnTriggerStay2D every step it overlaps. No contact response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        [System.NonSerialized] Vector2 force;
        [System.NonSerialized] float torque;

        public void AddForce(Vector2 value) => force += value;
        public void AddTorque(float value) => torque += value;

        internal void Step(float dt)
        {
            // No gravity acts on bodies here, while Unity pulls a body with its default gravity
            // scale of 1 downward.
            velocity = (velocity + force * (dt / mass)) * (1 / (1 + dt * drag));
            // Torque is divided by mass here, while Unity divides it by the body's rotational
            // inertia.
            angularVelocity = (angularVelocity + torque / mass * dt) * (1 / (1 + dt * angularDrag));
            force = Vector2.zero;
            torque = 0;
            transform.position += (Vector3)(velocity * dt);
            transform.rotation = Quaternion.Euler(0, 0, transform.rotation.angle + angularVelocity * dt);
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    static class Physics2D
    {
        internal static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        internal static void Step(float dt)
        {
            List<GameObject> live = Host.Live().Where(g => g.activeInHierarchy).ToList();
            live.SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList().ForEach(body => body.Step(dt));
            List<CircleCollider2D> colliders = live.SelectMany(g => g.components.OfType<CircleCollider2D>()).ToList();
            HashSet<(CircleCollider2D, CircleCollider2D)> now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    if (a.transform.root == b.transform.root || a.GetComponentInParent<Rigidbody2D>() == null && b.GetComponentInParent<Rigidbody2D>() == null
                        || Vector2.Distance(a.transform.position, b.transform.position) > a.radius + b.radius)
                    {
                        continue;
                    }
                    now.Add((a, b));
                    bool entering = !touching.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (entering)
                        {
                            Host.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                            Host.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
                        }
                        Host.SendToObject(a.gameObject, "OnTriggerStay2D", b);
                        Host.SendToObject(b.gameObject, "OnTriggerStay2D", a);
                    }
                    else if (entering)
                    {
                        Host.SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
                        Host.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
            }
            // Trigger pairs that part get no OnTriggerExit2D and colliding pairs get no
            // OnCollisionStay2D here, while Unity sends both.
            foreach ((CircleCollider2D a, CircleCollider2D b) in touching.Where(pair => !now.Contains(pair) && pair.Item1 && pair.Item2 && !pair.Item1.isTrigger && !pair.Item2.isTrigger))
            {
                Host.SendToObject(a.gameObject, "OnCollisionExit2D", new Collision2D { collider = b });
                Host.SendToObject(b.gameObject, "OnCollisionExit2D", new Collision2D { collider = a });
            }
            touching = now;
        }
    }
}
