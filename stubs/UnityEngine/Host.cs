// A stand-in for the Unity engine, not Unity: the host's side, what the Unity player itself does
// (the build list, loading a scene, running frames with the input of a frame, a fresh start).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>The build list: each entry builds its scene from code.</summary>
        public static readonly List<Action> scenes = new List<Action>();
        public static bool quitCalled;

        public static IEnumerable<GameObject> Live() => objects.Where(g => g.live).ToList();

        /// <summary>Empties the world for a fresh start; the scripts' static fields are theirs to reset.</summary>
        public static void Clear()
        {
            foreach (GameObject g in objects.ToList())
            {
                DestroyNow(g);
            }
            objects.Clear();
            routines.Clear();
            destroys.Clear();
            Physics2D.touching.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            quitCalled = false;
            pendingScene = -1;
        }

        /// <summary>Makes a template of the object: no scene holds it and only its copies run.</summary>
        public static GameObject Prefab(GameObject template)
        {
            template.template = true;
            return template;
        }

        public static void Load(int index)
        {
            foreach (GameObject g in objects.Where(g => !g.transform.root.gameObject.persistent).ToList())
            {
                DestroyNow(g);
            }
            loading = true;
            scenes[index]();
            loading = false;
            activeScene = index;
            foreach (GameObject g in Live().Where(g => g.transform.parent is null))
            {
                Wake(g);
            }
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !quitCalled; i++)
            {
                Frame();
                Input.down.Clear();
                Array.Clear(Input.mouse, 0, Input.mouse.Length);
            }
        }

        public static void Key(KeyCode key, int frames)
        {
            Input.held.Add(key);
            Input.down.Add(key);
            Run(frames);
            Input.held.Remove(key);
        }

        public static void Mouse(int button)
        {
            Input.mouse[button] = true;
            Run(1);
        }

        public static void Aim(float x, float y)
        {
            Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
            Run(1);
        }
    }
}
