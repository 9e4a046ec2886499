// Stand-in for the Unity engine (UnityEngine): a plain replacement for the members that the game's
// scripts call, with objects, components, coroutines and frames kept in memory. The host runs the
// frames with Engine.Frame; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, objects here are plain C# objects with nothing native behind them. Every
    /// GameObject gets a RectTransform. Frames advance only when Engine.Frame is called, and each
    /// frame adds the fixed deltaTime of 0.02 to Time.time, where Unity's deltaTime varies from
    /// frame to frame.
    /// </summary>
    public class Object
    {
        public string name;

        /// <summary>
        /// Unity defers destruction to the end of the frame and also destroys a Component passed to
        /// it; here a GameObject is unparented and dropped at once, and any other object is left
        /// untouched.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.transform.SetParent(null);
                go.Forget();
            }
        }

        /// <summary>
        /// Clones the object's tree with its components. References inside the tree point at the
        /// clones, UnityEvents are copied, and the clone is named "X(Clone)".
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<object, object>();
            GameObject clone = CloneTree(original.transform, null, map);
            clone.name = original.name + "(Clone)";
            // Every instance field is copied, private and unserialized ones too, and UnityEvents
            // keep listeners added by AddListener; Unity's Instantiate copies only serialized
            // fields and persistent listeners.
            foreach (var pair in map.Where(p => p.Key is MonoBehaviour).ToList())
            {
                for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(pair.Key);
                        object mapped;
                        if (value != null && map.TryGetValue(value, out mapped)) value = mapped;
                        else if (value is UnityEvent) value = ((UnityEvent)value).Clone();
                        f.SetValue(pair.Value, value);
                    }
                }
            }
            // Awake is sent even to clones that start inactive, whereas Unity waits until the
            // object becomes active.
            foreach (var pair in map.Where(p => p.Key is MonoBehaviour).ToList())
            {
                Engine.Send(pair.Value, "Awake");
            }
            return clone;
        }

        static GameObject CloneTree(Transform original, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(original.gameObject.name);
            go.SetActive(original.gameObject.activeSelf);
            go.transform.SetParent(parent);
            go.transform.localPosition = original.localPosition;
            go.transform.localScale = original.localScale;
            ((RectTransform)go.transform).sizeDelta = ((RectTransform)original).sizeDelta;
            map[original.gameObject] = go;
            map[original] = go.transform;
            foreach (Component c in original.gameObject.components.Where(c => !(c is Transform)))
            {
                map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
            }
            foreach (Transform child in original)
            {
                CloneTree(child, go.transform, map);
            }
            return go;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = (Transform)Attach(new RectTransform());
            all.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// As Unity's serializer does, null public strings become "" and null public lists empty
        /// lists before Awake runs.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type));
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
            // Awake runs here even on an inactive GameObject; Unity delays it until the object is
            // activated.
            Engine.Send(c, "Awake");
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Unity's default search skips inactive GameObjects; this one also searches inactive
        /// children and an inactive self.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform)
            {
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour) Engine.behaviours.Add((MonoBehaviour)c);
            return c;
        }

        internal void Forget()
        {
            all.Remove(this);
            Engine.behaviours.RemoveAll(b => b.gameObject == this);
            foreach (Transform child in transform)
            {
                child.gameObject.Forget();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Unity ties a coroutine to its behaviour, stops it when the GameObject is deactivated or
        /// destroyed, and returns a Coroutine; here the routine runs on regardless and nothing is
        /// returned.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(routine);
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Unity's world position applies the parent's rotation and scale; here it is only the sum
        /// of local positions up the chain.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            if (parent != null) parent.children.Remove(this);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
        }

        public void SetAsLastSibling()
        {
            SetParent(parent);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin, offsetMax;
        /// <summary>The rectangle's size, which the host sets; it is centred on position.</summary>
        public Vector2 sizeDelta;

        /// <summary>Bottom-left, top-left, top-right, bottom-right.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            Vector3 p = position;
            float w = sizeDelta.x / 2, h = sizeDelta.y / 2;
            corners[0] = new Vector3(p.x - w, p.y - h, p.z);
            corners[1] = new Vector3(p.x - w, p.y + h, p.z);
            corners[2] = new Vector3(p.x + w, p.y + h, p.z);
            corners[3] = new Vector3(p.x + w, p.y - h, p.z);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 zero = new Vector3(0, 0, 0);
        public static readonly Vector3 one = new Vector3(1, 1, 1);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public class Sprite : Object
    {
    }

    public static class Resources
    {
        /// <summary>A Sprite named by its path where a placeholder image exists under Resources/, else null.</summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            if (!File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png"))) return null;
            var asset = new T();
            asset.name = path;
            return asset;
        }
    }

    /// <summary>Screen and world coincide.</summary>
    public class Camera
    {
        public static readonly Camera main = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public static class Input
    {
        /// <summary>Set by the host.</summary>
        public static Vector3 mousePosition;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Unity logs this at error level; here it prints to standard output exactly like Log.
        /// </summary>
        public static void LogError(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        public static float deltaTime = 0.02f;
        public static float time;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Fetches http and https for real and reads file:// from disk; when that fails, text stays "" and error says why.</summary>
    public class WWW : IDisposable
    {
        public readonly string text = "";
        public readonly string error;

        /// <summary>
        /// Unity's WWW downloads in the background, and text is ready only once isDone; this
        /// constructor blocks until the text is read or the read fails.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                var uri = new Uri(url);
                text = uri.IsFile ? File.ReadAllText(uri.LocalPath) : new HttpClient().GetStringAsync(uri).Result;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public void Dispose()
        {
        }
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer
    }

    /// <summary>The phone's URL handler: prints what it is handed.</summary>
    public static class Application
    {
        /// <summary>The phone this runs as: Android unless a test says otherwise.</summary>
        public static RuntimePlatform platform;

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    /// <summary>Kept in memory.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
        }

        public static string GetString(string key)
        {
            object value;
            return prefs.TryGetValue(key, out value) ? (string)value : "";
        }

        public static void SetInt(string key, int value)
        {
            prefs[key] = value;
        }

        public static int GetInt(string key)
        {
            object value;
            return prefs.TryGetValue(key, out value) ? (int)value : 0;
        }

        public static void DeleteAll()
        {
            prefs.Clear();
        }
    }

    /// <summary>
    /// For the host: Engine.Frame runs one frame (Start once, then Update on active behaviours, then
    /// the coroutines' steps); Busy says whether a coroutine or an unstarted behaviour is waiting.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Stack<IEnumerator>, float[]>> routines = new List<KeyValuePair<Stack<IEnumerator>, float[]>>();

        public static bool Busy
        {
            get { return routines.Count > 0 || behaviours.Any(b => !b.started && b.gameObject.activeInHierarchy); }
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in behaviours.ToArray().Where(b => b.gameObject.activeInHierarchy))
            {
                if (!b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
                Send(b, "Update");
            }
            foreach (var routine in routines.ToArray())
            {
                if (Time.time >= routine.Value[0] && !Step(routine.Key, routine.Value)) routines.Remove(routine);
            }
        }

        internal static void StartCoroutine(IEnumerator routine)
        {
            var stack = new Stack<IEnumerator>();
            stack.Push(routine);
            var wake = new float[1];
            if (Step(stack, wake)) routines.Add(new KeyValuePair<Stack<IEnumerator>, float[]>(stack, wake));
        }

        /// <summary>Runs the routine to its next yield; false once it has ended.</summary>
        static bool Step(Stack<IEnumerator> stack, float[] wake)
        {
            while (stack.Count > 0)
            {
                if (!stack.Peek().MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                object yielded = stack.Peek().Current;
                if (yielded is IEnumerator)
                {
                    stack.Push((IEnumerator)yielded);
                    continue;
                }
                WaitForSeconds wait = yielded as WaitForSeconds;
                wake[0] = wait != null ? Time.time + wait.seconds : 0;
                return true;
            }
            return false;
        }

        internal static void Send(object target, string message)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method != null) method.Invoke(target, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Prints the scene that would be loaded.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Console.WriteLine("LoadScene: " + sceneName);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }

        internal UnityEvent Clone()
        {
            var copy = (UnityEvent)MemberwiseClone();
            copy.calls = new List<UnityAction>(calls);
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class InputField : MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine.Networking
{
    // Named by King7NapTien's using lines; none of its types is called.
    internal static class Unused
    {
    }
}
