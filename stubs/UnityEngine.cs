// A plain stand-in of the Unity engine: only the members that the game's scripts call, and the
// host's side (Engine: frames, input, pointer, scene builders) that Unity keeps to itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public class Object
    {
        public string name;

        /// <summary>An active clone named "name(Clone)", with a copy of each component.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Unlike Unity, which keeps the clone of an inactive original inactive and copies its
            // children, this clone is always active, has no children and ignores rotation. Its
            // components are shallow copies, so their references still point at the original's
            // objects instead of being remapped to the clone.
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            clone.transform.position = position;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)component.MemberwiseClone();
                if (copy is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
                clone.Adopt(copy);
            }
            Engine.Wake();
            return clone;
        }

        /// <summary>A GameObject leaves the scene at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Passing a component does nothing here, whereas Unity removes that component.
            if (obj is GameObject gameObject) Engine.destroyed.Add(gameObject);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);

        /// <summary>Runs to the first yield at once, then one step each frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Whatever the routine yields is ignored here, and the routine always resumes next
            // frame, while Unity waits for a yielded WaitForSeconds or nested coroutine.
            if (routine.MoveNext()) Engine.coroutines.Add((this, routine));
        }

        /// <summary>Calls the method after time seconds of game time, then every repeatRate seconds.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.repeats.Add(new Engine.Repeat { behaviour = this, method = methodName, next = Time.time + time, rate = repeatRate });
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Adopt(transform = new Transform());
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is sent here, unlike Unity.
            activeSelf = value;
            Engine.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Adopt(new T());
            Engine.Wake();
            return component;
        }

        internal T Adopt<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        /// <summary>Calls the method, private too, on each MonoBehaviour of the object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                received |= Engine.Send(behaviour, methodName, value);
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var towards = target + current * -1;
            float distance = MathF.Sqrt(towards.x * towards.x + towards.y * towards.y + towards.z * towards.z);
            return distance <= maxDistanceDelta ? target : current + towards * (maxDistanceDelta / distance);
        }
    }

    /// <summary>
    /// All fields are zero here, while Unity's identity has w set to 1.
    /// </summary>
    public struct Quaternion { public static Quaternion identity => new Quaternion(); }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * random.Next((1 << 24) + 1) / (1 << 24);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode { Space = 32, Mouse0 = 323 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Engine.up.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
    }

    public static class Debug
    {
        /// <summary>
        /// Goes to standard output, where the tests read it, rather than to Unity's console log.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Kept in a plain file in the working folder, so that they last from one run to the next.</summary>
    public static class PlayerPrefs
    {
        const string Path = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= System.IO.File.Exists(Path)
            ? System.IO.File.ReadAllLines(Path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Each change is written to the file at once, while Unity holds changes in memory
            // until PlayerPrefs.Save or the application quits.
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save() => System.IO.File.WriteAllLines(Path, values.Select(pair => pair.Key + "=" + pair.Value));
    }

    public class Collider2D : Component { }

    public class Collision2D { public GameObject gameObject; }

    public enum ForceMode2D { Impulse = 1 }

    /// <summary>No physics solver: an impulse adds the force to velocity (mass 1); contacts are raised by the host.</summary>
    public class Rigidbody2D : Component
    {
        public Vector3 velocity;
        public void AddForce(Vector3 force, ForceMode2D mode) => velocity += force;
    }

    public class AudioClip : Object { }

    /// <summary>No sound device here: a clip played is logged by name.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log("PlayOneShot " + clip.name);
    }

    public class AudioListener : Behaviour { }

    public class Sprite : Object { }

    /// <summary>text is the body of an HTTP GET of url, or "" when it fails.</summary>
    public class WWW
    {
        public readonly string text = "";

        public WWW(string url)
        {
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
                // Blocks the caller for up to 5 seconds, unlike Unity's WWW, which downloads in
                // the background until isDone.
                text = client.GetStringAsync(url).Result;
            }
            catch (Exception) { }
        }
    }

    /// <summary>The host's side: frames, input, the pointer over UI and the scene builders.</summary>
    public static class Engine
    {
        internal class Repeat { public MonoBehaviour behaviour; public string method; public float next, rate; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static readonly List<(MonoBehaviour behaviour, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static readonly List<Repeat> repeats = new List<Repeat>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string sceneToLoad;
        static bool loading;
        static float fixedTime;

        /// <summary>The scene's objects, inactive ones too.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;
        public static bool PointerOverUI;

        public static void RegisterScene(string name, Action builder) => builders[name] = builder;
        public static void Press(KeyCode key) => down.Add(key);
        public static void Release(KeyCode key) => up.Add(key);

        /// <summary>One frame of dt real seconds, with a physics step for each 0.02 s of game time in it.</summary>
        public static void Step(float dt)
        {
            Time.realtimeSinceStartup += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var behaviour in Running().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            // Inside FixedUpdate, Time.deltaTime and Time.time keep this frame's values here,
            // while Unity reports the fixed step and fixed time there.
            for (; fixedTime + 0.02f <= Time.time; fixedTime += 0.02f) Each("FixedUpdate");
            Each("Update");
            foreach (var (behaviour, routine) in coroutines.ToList())
                if (!objects.Contains(behaviour.gameObject) || Live(behaviour) && !routine.MoveNext())
                    coroutines.Remove((behaviour, routine));
            repeats.RemoveAll(r => !objects.Contains(r.behaviour.gameObject));
            foreach (var repeat in repeats.ToList().Where(r => Live(r.behaviour) && Time.time >= r.next))
            {
                repeat.next += repeat.rate;
                Send(repeat.behaviour, repeat.method);
            }
            Each("LateUpdate");
            objects.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            down.Clear();
            up.Clear();
            if (sceneToLoad != null) Load();
        }

        /// <summary>The scene's objects go, and the builder registered under the name makes the new ones.</summary>
        static void Load()
        {
            // Old objects are dropped without the OnDestroy that Unity would send.
            objects.Clear();
            coroutines.Clear();
            repeats.Clear();
            loading = true;
            builders[sceneToLoad]();
            sceneToLoad = null;
            loading = false;
            Wake();
        }

        /// <summary>Awake for each behaviour of an active object that has not had it.</summary>
        internal static void Wake()
        {
            if (loading) return;
            foreach (var gameObject in objects.Where(g => g.activeInHierarchy).ToList())
                foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
        }

        static bool Live(MonoBehaviour behaviour) => behaviour.enabled && behaviour.gameObject.activeInHierarchy && objects.Contains(behaviour.gameObject);

        static List<MonoBehaviour> Running() => objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(Live).ToList();

        static void Each(string message)
        {
            foreach (var behaviour in Running().Where(b => b.started))
                if (Live(behaviour)) Send(behaviour, message);
        }

        /// <summary>Calls a message by name, private too; an exception is logged and the frame goes on, as in Unity.</summary>
        internal static bool Send(MonoBehaviour behaviour, string message, object value = null)
        {
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return false;
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Component { public string text; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame; a name with no builder is an error.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!Engine.builders.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded");
            Engine.sceneToLoad = sceneName;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        void Awake() => current = this;
        public bool IsPointerOverGameObject() => Engine.PointerOverUI;
    }
}
