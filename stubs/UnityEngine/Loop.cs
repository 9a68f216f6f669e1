// A stand-in for the Unity engine, not Unity: the player loop (event methods, coroutines, invokes,
// destroys at the end of the frame), Awake on activation, and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Host
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public float until, rate;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(Object target, float time)> destroys = new List<(Object, float)>();
        internal static int activeScene, pendingScene = -1, frameCount;
        static bool loading;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static void Frame()
        {
            frameCount++;
            // Each frame here runs exactly one FixedUpdate and physics step, and deltaTime is
            // always fixedDeltaTime times timeScale. In Unity, FixedUpdate runs zero or more times
            // per frame and deltaTime follows real time.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            if (Time.timeScale > 0)
            {
                Call("Start");
                Call("FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            Call("Start");
            Call("Update");
            foreach (Routine routine in routines.ToList())
            {
                if (!routine.owner || !routine.owner.gameObject.activeInHierarchy && routine.body != null)
                {
                    routines.Remove(routine);
                }
                else if (routines.Contains(routine) && routine.frame != frameCount && Time.time >= routine.until - 1e-4f)
                {
                    if (routine.body == null)
                    {
                        routine.until += routine.rate;
                        Send(routine.owner, routine.name, null);
                    }
                    else
                    {
                        Step(routine);
                    }
                }
            }
            foreach (var entry in destroys.Where(d => d.time <= Time.time + 1e-4f).ToList())
            {
                destroys.Remove(entry);
                DestroyNow(entry.target);
            }
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                Load(index);
            }
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour behaviour in Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                if (message != "Start")
                {
                    Send(behaviour, message, null);
                }
                else if (!behaviour.started && behaviour.awoken)
                {
                    behaviour.started = true;
                    Send(behaviour, message, null);
                }
            }
        }

        internal static void Step(Routine routine)
        {
            routine.frame = frameCount;
            if (!routines.Contains(routine))
            {
                routines.Add(routine);
            }
            try
            {
                if (!routine.body.MoveNext())
                {
                    routines.Remove(routine);
                }
                else
                {
                    // Any yielded value other than WaitForSeconds waits one frame here, unlike
                    // Unity, where a yielded coroutine, for example, is waited on until it ends.
                    routine.until = Time.time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
                }
            }
            catch (Exception e)
            {
                routines.Remove(routine);
                Report(routine.owner, routine.name, e);
            }
        }

        /// <summary>Calls the script's event method of that name, if it has one, as Unity does.</summary>
        internal static void Send(Component target, string message, object argument)
        {
            if (!methods.TryGetValue((target.GetType(), message), out MethodInfo method))
            {
                method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(target.GetType(), message)] = method;
            }
            if (method == null || !target)
            {
                return;
            }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Report(target, message, e.InnerException);
            }
        }

        static void Report(Component target, string message, Exception e)
        {
            Console.Error.WriteLine($"{e.GetType().Name} in {target.GetType().Name}.{message}: {e.Message}");
        }

        internal static void SendToObject(GameObject target, string message, object argument)
        {
            if (target.live && target.activeInHierarchy)
            {
                foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
                {
                    Send(behaviour, message, argument);
                }
            }
        }

        /// <summary>Awake for the scripts of an active object and its children that have not had it yet.</summary>
        internal static void Wake(GameObject target)
        {
            if (loading || !target.live || !target.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake", null);
            }
            foreach (Transform child in target.transform.children.ToList())
            {
                Wake(child.gameObject);
            }
        }

        static void DestroyNow(Object target)
        {
            if (target is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                g.components.ForEach(c => c.destroyed = true);
                objects.Remove(g);
            }
            else if (target is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            target.destroyed = true;
        }

        /// <summary>
        /// Instantiate: copies the hierarchy with every component, points each field that referred to
        /// something inside the original at its copy, and runs Awake on the copy at once.
        /// </summary>
        internal static GameObject Copy(GameObject original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, parent, map);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    // Every instance field not marked NonSerialized is copied, private ones too,
                    // unlike Unity's Instantiate, which copies only serialized fields.
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsDefined(typeof(NonSerializedAttribute))))
                    {
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                    }
                }
            }
            Wake(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            if (original.transform is RectTransform)
            {
                copy.AddComponent<RectTransform>();
            }
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localAngle = original.transform.localAngle;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
            {
                Component clone = (Component)Activator.CreateInstance(component.GetType());
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped))
            {
                return mapped;
            }
            // Only arrays are copied element by element; a List field keeps pointing at the
            // original's list, unlike Unity, which clones serialized lists.
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            return value;
        }
    }
}
