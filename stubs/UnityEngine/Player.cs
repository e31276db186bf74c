// Stand-in for the rest of the Unity engine that the scripts call: time, input, network state, PlayerPrefs,
// the log, the camera, sound, animation and sprites. Looks and sounds are kept as values or written as log lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        internal static double realNow;

        public static float timeScale = 1;

        public static float time => (float)now;

        public static float deltaTime => Engine.frame * timeScale;

        public static float unscaledDeltaTime => Engine.frame;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float seconds) => this.seconds = seconds;
    }

    public enum KeyCode
    {
        Escape,
        Q,
    }

    public static class Input
    {
        /// <summary>
        /// What the host presses for the next frame: a KeyCode, or a mouse button's number.
        /// </summary>
        public static readonly HashSet<object> pressed = new HashSet<object>();

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        public static bool GetMouseButtonDown(int button) => pressed.Contains(button);
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url) => Debug.Log("Open URL " + url);
    }

    /// <summary>
    /// Ints kept in a file of key=value lines whose path the host opens; with no file they last for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> values = new Dictionary<string, int>();
        private static string path;

        public static void Open(string file)
        {
            path = file;
            values = file != null && File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
        }

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            values[key] = value;

            if (path != null)
            {
                // Each SetInt rewrites the whole file at once, while Unity holds changes until
                // PlayerPrefs.Save or quitting.
                File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        /// <summary>
        /// This draws nothing, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class Camera : Behaviour
    {
        public float aspect;
        public float orthographicSize;

        /// <summary>
        /// A disabled Camera still counts here, while Unity's Camera.main only returns an enabled
        /// one.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class AudioClip : Object
    {
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log($"{name} plays {clip?.name}" + (AudioListener.volume == 0 ? " (muted)" : ""));
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public string state;

        public void Play(string stateName) => state = stateName;
    }

    public class ParticleSystem : Component
    {
        public void Play() => Debug.Log(name + " plays");
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public string sortingLayerName = "Default";
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}
