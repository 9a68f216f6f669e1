// A stand-in for the Unity engine, not Unity: objects, the hierarchy, components and scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)(Object)Host.Copy(original as GameObject, null, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)(Object)Host.Copy(original as GameObject, parent, null, null);
        }

        public static void Destroy(Object obj, float t = 0)
        {
            Host.destroys.Add((obj, Time.time + t));
        }

        /// <summary>
        /// This stub marks the root of the target's hierarchy even when the target is a child,
        /// while Unity applies DontDestroyOnLoad only to root objects.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.persistent = true;
        }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true, persistent, template;
        public string tag = "Untagged";

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Host.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal bool live => !destroyed && !transform.root.gameObject.template;

        public bool CompareTag(string value) => tag == value;

        public void SetActive(bool value)
        {
            active = value;
            if (value)
            {
                Host.Wake(this);
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            T found = activeInHierarchy ? GetComponent<T>() : default;
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found != null || transform.parent is null ? found : transform.parent.gameObject.GetComponentInParent<T>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            // A RectTransform replaces the Transform at index 0 with only localPosition copied, so
            // the old parent, children and angle are lost, while Unity keeps the hierarchy.
            if (component is RectTransform rect)
            {
                rect.localPosition = transform.localPosition;
                components[0] = rect;
                return component;
            }
            components.Add(component);
            Host.Wake(this);
            return component;
        }

        public static GameObject Find(string name) => Host.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => Host.Live().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        [field: NonSerialized] public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public bool CompareTag(string value) => gameObject.tag == value;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Transform : Component
    {
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        [NonSerialized] public Vector3 localPosition;
        [NonSerialized] internal float localAngle;

        float angle => (parentTransform?.angle ?? 0) + localAngle;
        public int childCount => children.Count;
        public Transform root => parentTransform is null ? this : parentTransform.root;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children are matched, by exact name, unlike Unity, where the name can be a
        /// slash-separated path.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform is null ? value : Quaternion.Euler(0, 0, -parentTransform.angle) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(0, 0, angle);
            set => localAngle = value.angle - (parentTransform?.angle ?? 0);
        }

        public Vector3 up
        {
            get => rotation * Vector3.up;
            set => rotation = Quaternion.Euler(0, 0, (float)Math.Atan2(-value.x, value.y) * Mathf.Rad2Deg);
        }

        public Vector3 right
        {
            get => rotation * Vector3.right;
            set => rotation = Quaternion.Euler(0, 0, (float)Math.Atan2(value.y, value.x) * Mathf.Rad2Deg);
        }

        /// <summary>Setting the parent keeps the world position and rotation, as in Unity.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                float worldAngle = angle;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                localAngle = worldAngle - (value?.angle ?? 0);
            }
        }
    }

    public class RectTransform : Transform
    {
    }

    public class MonoBehaviour : Component
    {
        [NonSerialized] internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            Host.Step(new Host.Routine { owner = this, body = routine });
        }

        public void StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Host.Step(new Host.Routine { owner = this, body = (IEnumerator)method.Invoke(this, null), name = methodName });
        }

        public void StopCoroutine(string methodName) => Host.routines.RemoveAll(r => r.owner == this && r.name == methodName && r.body != null);
        public void StopAllCoroutines() => Host.routines.RemoveAll(r => r.owner == this && r.body != null);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.routines.Add(new Host.Routine { owner = this, name = methodName, until = Time.time + time, rate = repeatRate });
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
