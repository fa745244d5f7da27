// Stand-in for the Unity engine, which cannot run here: only the members this project calls. It
// draws nothing; it keeps the scene's objects and runs the scripts' lifecycle as the engine does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a null reference counts as false here; in Unity an object that has been destroyed
        /// also converts to false.
        /// </summary>
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null); }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
    }

    public class Transform : Component
    {
        Transform _parent;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent) _parent.children.Remove(this);
                _parent = value;
                if (value) value.children.Add(this);
            }
        }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, enabledNow, started;

        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }

        // There is no frame loop, so the method runs at once.
        public void Invoke(string methodName, float time) { Call(methodName); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Refresh();
            return component;
        }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Refresh();
        }

        // Brings each script at and below this object in line with whether it is active in the
        // hierarchy: Awake at its first activation, OnEnable or OnDisable at each change, then Start
        // once for those that have not started.
        void Refresh()
        {
            var fresh = new List<MonoBehaviour>();
            Walk(fresh);
            foreach (var script in fresh)
            {
                if (script.enabledNow && !script.started)
                {
                    script.started = true;
                    // Start runs here as soon as a script becomes active, inside AddComponent or
                    // SetActive; Unity defers it until just before that script's first frame
                    // update.
                    script.Call("Start");
                }
            }
        }

        void Walk(List<MonoBehaviour> fresh)
        {
            bool on = activeInHierarchy;
            foreach (var script in GetComponents<MonoBehaviour>())
            {
                if (script.enabledNow == on) continue;
                script.enabledNow = on;
                if (on && !script.awake)
                {
                    script.awake = true;
                    script.Call("Awake");
                }
                script.Call(on ? "OnEnable" : "OnDisable");
                if (on) fresh.Add(script);
            }
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).gameObject.Walk(fresh);
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>
    /// Kept in a plain text file, a "key TAB value" line each: the file named by the PLAYERPREFS
    /// variable, else PlayerPrefs.txt beside the program.
    /// </summary>
    public static class PlayerPrefs
    {
        static string file = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, string> values;

        public static string File
        {
            get { return file; }
            set { file = value; values = null; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = System.IO.File.Exists(file)
                        ? System.IO.File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                return values;
            }
        }

        static void Save(string key, string value)
        {
            Values[key] = value;
            System.IO.File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Save(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
        public static void SetInt(string key, int value) { Save(key, value.ToString(CultureInfo.InvariantCulture)); }
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static NetworkReachability? reachability;

        /// <summary>This machine's network state, unless a test has set one.</summary>
        public static NetworkReachability internetReachability
        {
            get { return reachability ?? (NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable); }
            set { reachability = value; }
        }

        public static void OpenURL(string url) { Debug.Log("Opening " + url); }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public class Material : Object
    {
        public Color color;
    }

    public class AudioClip : Object { }

    /// <summary>Plays no sound: it keeps only whether it is playing.</summary>
    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Loads nothing: it says the scene's name and tells whoever plays the engine's part.</summary>
    public static class SceneManager
    {
        public static event Action<string> sceneLoading;

        public static void LoadScene(string sceneName)
        {
            Debug.Log("Loading scene " + sceneName);
            if (sceneLoading != null) sceneLoading(sceneName);
        }
    }
}
