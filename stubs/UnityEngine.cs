// Stand-in for the Unity engine (namespace UnityEngine): only what the game's scripts call, kept in
// memory. Engine plays the engine's frame loop for the example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed, kept;

        // False for null and for a destroyed object.
        public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

        /// <summary>
        /// In this stub, Destroy acts at once and a destroyed component stays in its object's list;
        /// Unity waits until the end of the frame and removes it.
        /// </summary>
        public static void Destroy(Object o)
        {
            o.destroyed = true;
            GameObject go = o as GameObject;
            if (go != null)
            {
                GameObject.all.Remove(go);
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                    // OnDestroy goes to the behaviours that have started.
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && b.started) b.Send("OnDestroy");
                }
            }
        }

        public static void DontDestroyOnLoad(Object o)
        {
            (o as GameObject ?? ((Component)o).gameObject).kept = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public bool CompareTag(string tag) { return gameObject.tag == tag; }

        // Calls the message method of that name, public or not, if the component has one.
        internal void Send(string message, object value = null)
        {
            MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) { if (routine.MoveNext()) Engine.coroutines.Add(routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            // Awake is sent even to an inactive object and no OnEnable follows, unlike Unity,
            // which delays Awake until activation and then sends OnEnable.
            c.Send("Awake");
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components) if (c is T) return (T)c;
            return null;
        }

        public void SetActive(bool value)
        {
            bool enabling = value && !activeSelf;
            activeSelf = value;
            // Only OnEnable is sent, and to every component, enabled or not; Unity also sends
            // OnDisable on deactivation.
            if (enabling) foreach (Component c in components.ToArray()) c.Send("OnEnable");
        }

        public void SendMessage(string message, object value = null)
        {
            foreach (Component c in components.ToArray()) c.Send(message, value);
        }

        public static GameObject Find(string name) { return all.Find(g => g.activeSelf && g.name == name); }
        public static GameObject FindGameObjectWithTag(string tag) { return all.Find(g => g.activeSelf && g.tag == tag); }
    }

    public class Transform : Component
    {
        public Vector3 position;
        /// <summary>
        /// forward is stored here, whereas Unity derives it from the rotation.
        /// </summary>
        public Vector3 forward = new Vector3(0, 0, 1);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            position = point + Vector3.Rotate(position - point, axis, angle);
            forward = Vector3.Rotate(forward, axis, angle);
        }

        public void LookAt(Transform target) { forward = Vector3.Normalize(target.position - position); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

        public static Vector3 Normalize(Vector3 v)
        {
            float m = v.magnitude;
            return m > 1e-5f ? v * (1 / m) : new Vector3();
        }

        // Turns v by degrees around axis k (Rodrigues' formula).
        internal static Vector3 Rotate(Vector3 v, Vector3 k, float degrees)
        {
            k = Normalize(k);
            double r = degrees * Math.PI / 180;
            float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            Vector3 cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
            return v * c + cross * s + k * ((k.x * v.x + k.y * v.y + k.z * v.z) * (1 - c));
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key)
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : "";
        }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        /// <summary>
        /// Save does nothing here; Unity writes the values to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Application
    {
        public static int loadedLevel;
        /// <summary>
        /// Unity gives the scene's own name; this stub builds the name from the index.
        /// </summary>
        public static string loadedLevelName { get { return "Level" + loadedLevel; } }

        // A licence check: the stand-in has no Pro licence.
        public static bool HasProLicense() { return false; }

        // Destroys every object that DontDestroyOnLoad did not keep.
        public static void LoadLevel(int index)
        {
            // Objects are destroyed at once here; Unity loads the new scene at the end of the
            // frame.
            foreach (GameObject g in GameObject.all.ToArray()) if (!g.kept) Object.Destroy(g);
            loadedLevel = index;
            Time.timeSinceLevelLoad = 0;
        }

        /// <summary>
        /// Unity's LoadLevelAsync loads over later frames and returns an AsyncOperation; here it is
        /// simply LoadLevel.
        /// </summary>
        public static void LoadLevelAsync(int index) { LoadLevel(index); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime, timeSinceLevelLoad, timeScale = 1;
    }

    public enum KeyCode { None, Space }

    public static class Input
    {
        // The key held this frame, set by the example or a test.
        public static KeyCode pressed;
        public static bool anyKey { get { return pressed != KeyCode.None; } }
        public static bool GetKeyDown(KeyCode key) { return pressed == key; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
                return g ? g.GetComponent<Camera>() : null;
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>
        /// isPlaying never returns to false here; Unity clears it when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class AudioClip : Object { }
    public class Texture2D : Object { }
    public class Collider : Component { }
    public class Collision { public Transform transform; }
    public class TextAsset : Object { public string text; }

    public static class Resources
    {
        // Reads Resources/path.txt beside the built game.
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } : null;
        }
    }

    // Stand-in only: the engine's frame loop, and a clean slate for each test.
    public static class Engine
    {
        internal static List<IEnumerator> coroutines = new List<IEnumerator>();

        // Start for behaviours not started yet, then Update, then LateUpdate, on active objects and
        // enabled behaviours, then one step of each running coroutine.
        public static void Frame(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Each("Start");
            Each("Update");
            Each("LateUpdate");
            // Coroutines resume after LateUpdate here, whereas Unity resumes yield-null coroutines
            // after Update and before LateUpdate.
            foreach (IEnumerator c in coroutines.ToArray()) if (!c.MoveNext()) coroutines.Remove(c);
        }

        static void Each(string message)
        {
            foreach (GameObject g in GameObject.all.ToArray())
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (!b || !b.enabled || !g.activeSelf || (message == "Start") == b.started) continue;
                    b.started = true;
                    b.Send(message);
                }
        }

        public static void Reset()
        {
            foreach (GameObject g in GameObject.all.ToArray()) Object.Destroy(g);
            PlayerPrefs.values.Clear();
            coroutines.Clear();
            Time.timeScale = 1;
            Time.timeSinceLevelLoad = 0;
            Application.loadedLevel = 0;
            Input.pressed = KeyCode.None;
        }
    }
}
