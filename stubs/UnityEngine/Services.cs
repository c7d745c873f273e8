// Engine stand-in: time, input, screen, stored values (in a file when the example names one), logging,
// scenes, animation, sound, camera and UI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    // Set by the host for one frame.
    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        public static bool anyKeyDown { get; internal set; }
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        // a phone has no keyboard
        public static bool GetButton(string name) => false;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    // Keeps its values for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static T Get<T>(string key, T otherwise) => values.TryGetValue(key, out object v) && v is T t ? t : otherwise;
        public static float GetFloat(string key) => Get(key, 0f);
        public static int GetInt(string key) => Get(key, 0);
        public static string GetString(string key) => Get(key, "");
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }

        // The device's storage: the example names a file and reads it; the tests name none and keep the values in memory.
        static string file;

        public static void Load(string path)
        {
            file = path;
            if (!File.Exists(path)) return;
            foreach (string[] f in File.ReadAllLines(path).Select(line => line.Split('\t', 3)))
                values[f[1]] = f[0] == "Int32" ? int.Parse(f[2]) : f[0] == "Single" ? float.Parse(f[2], CultureInfo.InvariantCulture) : (object)f[2];
        }

        public static void Save()
        {
            if (file != null) File.WriteAllLines(file, values.Select(v => v.Value.GetType().Name + "\t" + v.Key + "\t" + Convert.ToString(v.Value, CultureInfo.InvariantCulture)));
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { Host.LoadAtEndOfFrame(name); }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public string lastTrigger;
        public readonly Dictionary<string, int> timesTriggered = new Dictionary<string, int>();

        public void SetTrigger(string name)
        {
            // Records the trigger's name and count, where Unity's Animator sets a trigger
            // parameter on its controller.
            lastTrigger = name;
            timesTriggered[name] = timesTriggered.GetValueOrDefault(name) + 1;
        }
    }

    public class AudioSource : Behaviour
    {
        public int timesPlayed;
        /// <summary>
        /// Only counts plays, where Unity's AudioSource.Play starts its clip.
        /// </summary>
        public void Play() { timesPlayed++; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        internal static Scene active;
        public static Scene GetActiveScene() => active;
        public static void LoadScene(int buildIndex) { Host.LoadAtEndOfFrame(buildIndex); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        event UnityAction listeners;
        public void AddListener(UnityAction call) { listeners += call; }
        public void Invoke() { listeners?.Invoke(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour { }

    public class Canvas : Behaviour { }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public readonly Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
