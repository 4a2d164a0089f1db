// Stand-in for the Unity engine (UnityEngine), not the engine itself: plain objects and components
// that let the game's scripts run outside the Unity player. Nothing here calls Awake, Start or Update:
// the host (the example or a test) does that with SendMessage, as the player would for a scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public class Object {
        private bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool IsDestroyed => destroyed;

        public static void Destroy(Object obj) {
            if(obj is null) return;
            // The object counts as destroyed at once here, while Unity's Destroy takes effect at
            // the end of the frame.
            obj.destroyed = true;
            if(obj is GameObject go) go.OnDestroyed();
            if(obj is Component component) component.gameObject.RemoveComponent(component);
        }

        /// <summary>
        /// This does nothing in the stub, but LoadScene destroys nothing either, so every object
        /// lives on across scenes.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object {
            return GameObject.Live.Where(go => go.activeSelf).Select(go => go.GetComponent<T>())
                .FirstOrDefault(found => found != null);
        }

        // Unity's rule: a destroyed object compares equal to null and tests false.
        public static bool operator ==(Object a, Object b) {
            bool aNull = a is null || a.IsDestroyed, bNull = b is null || b.IsDestroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object obj) { return obj != null; }

        public override bool Equals(object other) { return other is Object obj && this == obj; }

        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public sealed class GameObject : Object {
        internal static readonly List<GameObject> Live = new List<GameObject>();
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object") {
            this.name = name;
            activeSelf = true;
            transform = AddComponent<Transform>();
            Live.Add(this);
        }

        public bool activeSelf { get; private set; }
        public Transform transform { get; }

        /// <summary>
        /// Unlike Unity, turning an object on or off here calls none of its behaviours' Awake,
        /// OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component, new() {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponentInChildren<T>() {
            var own = GetComponent<T>();
            if(own != null) return own;
            return transform.Children.Select(child => child.gameObject.GetComponentInChildren<T>())
                .FirstOrDefault(found => found != null);
        }

        // Calls the named method, private ones too, on each of this object's MonoBehaviours.
        public void SendMessage(string methodName) { Call(methodName, new object[0]); }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) {
            for(var t = transform; t != null; t = t.parent) t.gameObject.Call(methodName, new[] { value });
        }

        private void Call(string methodName, object[] args) {
            foreach(var behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Call(methodName, args);
        }

        internal void RemoveComponent(Component component) { components.Remove(component); }

        internal void OnDestroyed() {
            Live.Remove(this);
            foreach(var child in transform.Children.ToList()) Destroy(child.gameObject);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        internal override bool IsDestroyed => base.IsDestroyed || gameObject.IsDestroyed;

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour {
        // Runs the routine through at once: every yield passes straight away.
        public void StartCoroutine(IEnumerator routine) {
            while(routine.MoveNext())
                if(routine.Current is IEnumerator inner) StartCoroutine(inner);
        }

        // Calls the method once, at once.
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Call(methodName, new object[0]); }

        internal void Call(string methodName, object[] args) {
            var method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            method?.Invoke(this, args);
        }
    }

    public class Transform : Component {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent {
            get => parentTransform;
            set {
                // Positions are world positions only, so unlike Unity, children do not move with
                // their parent.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position { get; set; }
        public Vector3 forward { get; private set; } = new Vector3(0, 0, 1);
        internal IEnumerable<Transform> Children => children;

        public Transform Find(string childName) { return children.FirstOrDefault(child => child.name == childName); }

        public void LookAt(Transform target) { forward = (target.position - position).normalized; }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => (float) Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? new Vector3(x / magnitude, y / magnitude, z / magnitude) : this;

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
    }

    public class Rigidbody : Component {
        public bool isKinematic { get; set; }
    }

    public class Avatar : Object { }

    public class Animator : Behaviour {
        public Avatar avatar { get; set; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
    }

    public class Sprite : Object { }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum RuntimePlatform { LinuxPlayer, OSXPlayer, IPhonePlayer, Android }

    public enum KeyCode { None, Escape }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Time {
        public static float timeScale { get; set; } = 1;
    }

    public static class AudioListener {
        public static bool pause { get; set; }
    }

    public static class Input {
        // Set by the host: the keys held down this frame.
        public static readonly HashSet<KeyCode> HeldKeys = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return HeldKeys.Contains(key); }
    }

    public static class Application {
        // Set by the host; the player runs on Linux here.
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        // What the game asked of the player, recorded for the host.
        public static string OpenedURL { get; set; }
        public static bool QuitRequested { get; set; }

        public static string productName => "Game";
        public static string identifier => "com.example.game";
        public static string dataPath => AppContext.BaseDirectory;
        public static int targetFrameRate { get; set; }

        public static string persistentDataPath {
            get {
                var path = Path.Combine(Path.GetTempPath(), "unity-player", identifier);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url) {
            Debug.Log("OpenURL: " + url);
            OpenedURL = url;
        }

        public static void Quit() {
            Debug.Log("Quit");
            QuitRequested = true;
        }

        public static void LoadLevel(int index) { SceneManager.LoadScene(index); }

        public static AsyncOperation LoadLevelAsync(int index) {
            SceneManager.LoadScene(index);
            return new AsyncOperation();
        }
    }

    public static class PlayerPrefs {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        /// <summary>
        /// Values are kept only in memory for this process, while Unity's PlayerPrefs writes them
        /// to disk.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out var value) ? value : defaultValue; }

        public static void SetInt(string key, int value) { ints[key] = value; }

        public static bool HasKey(string key) { return ints.ContainsKey(key); }

        public static void DeleteAll() { ints.Clear(); }
    }

    public static class JsonUtility {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// System.Text.Json also writes public properties, while Unity's JsonUtility writes only
        /// serializable fields.
        /// </summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }

        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public class AsyncOperation {
        public float progress => 1f;
    }

    public class WaitForSeconds {
        /// <summary>
        /// The delay is ignored: a coroutine that yields this goes on at once.
        /// </summary>
        public WaitForSeconds(float seconds) { }
    }

    public class WWW {
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    public class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute {
        public TooltipAttribute(string tooltip) { }
    }

    public class MultilineAttribute : Attribute { }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager {
        private static int activeScene;

        // Records the scene asked for; the host builds and starts that scene's objects.
        public static void LoadScene(int sceneBuildIndex) {
            Debug.Log("LoadScene: " + sceneBuildIndex);
            activeScene = sceneBuildIndex;
        }

        public static Scene GetActiveScene() { return new Scene { buildIndex = activeScene }; }
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text { get; set; }
    }

    public class Image : Behaviour {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public class Button : Behaviour {
        public bool interactable { get; set; } = true;
    }

    public class Slider : Behaviour {
        public float value { get; set; }
    }
}
