// A stand-in for the Unity engine, not Unity: time, input, scenes, and the screen, sound and
// settings holders that the scripts write and the host reads.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 and read-only in this stub, unlike Unity, where fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        A, B, D, P, Q, R, S, W, Z, Space, Alpha1, Alpha2, Alpha3, UpArrow, DownArrow, LeftArrow, RightArrow
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static readonly bool[] mouse = new bool[2];

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouse[button];

        public static float GetAxis(string axisName)
        {
            // Any name other than Horizontal reads as the vertical axis, and the value jumps
            // straight to -1, 0 or 1, unlike Unity, where axes are set up by name and keyboard
            // axes ease between values.
            return axisName == "Horizontal" ? Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow) : Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
        }

        static float Axis(KeyCode key, KeyCode arrow) => GetKey(key) || GetKey(arrow) ? 1 : 0;
    }

    public struct Scene
    {
        public int buildIndex;
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static void Quit()
        {
            Host.quitCalled = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public struct Resolution
    {
        public int width, height;

        public override string ToString() => width + " x " + height;
    }

    public static class Screen
    {
        public static Resolution[] resolutions =
        {
            new Resolution { width = 800, height = 600 }, new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 }
        };
        public static Resolution currentResolution = resolutions[1];
        public static bool fullScreen = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size applies at once here, while Unity switches resolution at the end of the
            // frame.
            currentResolution = new Resolution { width = width, height = height };
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        public static int level { get; private set; }

        public static void SetQualityLevel(int index)
        {
            level = index;
        }
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        /// <summary>Seen by the main camera: the object lies within the screen.</summary>
        public bool isVisible
        {
            get
            {
                Vector3 point = Camera.main.WorldToScreenPoint(transform.position);
                return point.x >= 0 && point.x <= Screen.currentResolution.width && point.y >= 0 && point.y <= Screen.currentResolution.height;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>World units are 50 pixels across, with the screen's centre at the camera.</summary>
    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            return transform.position + new Vector3((point.x - Screen.currentResolution.width / 2f) / 50, (point.y - Screen.currentResolution.height / 2f) / 50, point.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            return new Vector3((point.x - transform.position.x) * 50 + Screen.currentResolution.width / 2f, (point.y - transform.position.y) * 50 + Screen.currentResolution.height / 2f, 0);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        /// <summary>
        /// Play and PlayDelayed play nothing in this stub; Unity plays the clip.
        /// </summary>
        public void Play()
        {
        }

        public void PlayDelayed(float delay)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is built at the end of the frame, as in Unity.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.pendingScene = sceneBuildIndex;
        }

        public static Scene GetActiveScene() => new Scene { buildIndex = Host.activeScene };
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name))
            {
                return false;
            }
            exposed[name] = value;
            return true;
        }
    }
}
