// Stand-in for the Unity engine, which can't be had here: only the members that src/ and the
// example call, behaving as the engine does. There is no renderer, sound device or editor:
// sounds, sprite and text changes are printed, and the example builds the scenes.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static void Destroy(Object o)
        {
            // Takes effect at once, while Unity destroys the object only after the current Update
            // loop.
            o.destroyed = true;
            GameObject g = o as GameObject;
            if (g != null)
            {
                g.components.ForEach(c => c.destroyed = true);
            }
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public static GameObject Find(string name)
        {
            return scene.Find(g => g.name == name);
        }

        public T GetComponent<T>() where T : Component
        {
            return components.Find(c => c is T) as T;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.name = name;
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour)
            {
                Engine.fresh.Add(c as MonoBehaviour);
            }
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(this, routine);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    /// <summary>
    /// The engine's frame loop: each Frame advances game time by a tenth of a second.
    /// </summary>
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double due;
            public bool endOfFrame;
        }

        static double time;
        internal static List<MonoBehaviour> fresh = new List<MonoBehaviour>();
        static List<MonoBehaviour> live = new List<MonoBehaviour>();
        static List<Routine> waiting = new List<Routine>();

        /// <summary>
        /// Starts the new behaviours, updates the live ones, resumes the coroutines that are due,
        /// and tells whether any coroutine still waits.
        /// </summary>
        public static bool Frame()
        {
            time += 0.1;
            foreach (MonoBehaviour b in fresh.ToArray())
            {
                fresh.Remove(b);
                live.Add(b);
                // Only Start and Update are ever called here. Awake and OnEnable never run, unlike
                // in Unity, and a Start returning IEnumerator is invoked without being run as a
                // coroutine, as Unity would do.
                Call(b, "Start");
            }
            live.RemoveAll(b => !b);
            foreach (MonoBehaviour b in live.ToArray())
            {
                Call(b, "Update");
            }
            Resume(r => !r.endOfFrame && r.due <= time + 0.001);
            Resume(r => r.endOfFrame);
            waiting.RemoveAll(r => !r.owner);
            return waiting.Count > 0;
        }

        static void Call(MonoBehaviour b, string method)
        {
            if (b)
            {
                MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null)
                {
                    m.Invoke(b, null);
                }
            }
        }

        static void Resume(System.Predicate<Routine> due)
        {
            List<Routine> now = waiting.FindAll(due);
            waiting.RemoveAll(due);
            now.ForEach(r => Step(r.owner, r.body));
        }

        /// <summary>
        /// Runs a coroutine up to its next yield, as long as its owner lives.
        /// </summary>
        internal static void Step(MonoBehaviour owner, IEnumerator body)
        {
            if (owner && body.MoveNext())
            {
                WaitForSeconds wait = body.Current as WaitForSeconds;
                waiting.Add(new Routine { owner = owner, body = body, due = time + (wait == null ? 0 : wait.seconds), endOfFrame = body.Current is WaitForEndOfFrame });
            }
        }
    }

    public static class Application
    {
        /// <summary>The scene builders in build order, registered by the host.</summary>
        public static List<System.Action> scenes = new List<System.Action>();
        public static int loadedLevel;
        public static bool quit;

        public static void LoadLevel(int index)
        {
            GameObject.scene.ForEach(Object.Destroy);
            GameObject.scene.Clear();
            loadedLevel = index;
            scenes[index]();
        }

        public static void OpenURL(string url)
        {
            System.Console.WriteLine("Open " + url);
        }

        public static void Quit()
        {
            quit = true;
        }
    }

    /// <summary>
    /// Keeps the values in a text file beside the program, one "key TAB value" a line, read on each
    /// call.
    /// </summary>
    public static class PlayerPrefs
    {
        static string file = System.IO.Path.Combine(System.AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, string> Load()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            if (System.IO.File.Exists(file))
            {
                foreach (string line in System.IO.File.ReadAllLines(file))
                {
                    string[] pair = line.Split('\t');
                    values[pair[0]] = pair[1];
                }
            }
            return values;
        }

        static string Get(string key)
        {
            string value;
            return Load().TryGetValue(key, out value) ? value : null;
        }

        static void Set(string key, string value)
        {
            Dictionary<string, string> values = Load();
            values[key] = value;
            System.IO.File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value = Get(key);
            return value == null ? defaultValue : int.Parse(value);
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            string value = Get(key);
            return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key) ?? defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>Leaves max out.</summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public float volume = 1;

        public void PlayOneShot(AudioClip clip)
        {
            System.Console.WriteLine(System.FormattableString.Invariant($"Sound {clip.name} at volume {volume}"));
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        Sprite shown;

        public Sprite sprite
        {
            get { return shown; }
            set
            {
                if (value != shown)
                {
                    System.Console.WriteLine(name + " shows " + value.name);
                }
                shown = value;
            }
        }
    }

    public enum TextureFormat
    {
        RGB24
    }

    public struct Rect
    {
        /// <summary>
        /// Keeps none of its arguments, unlike Unity's Rect, which stores position and size.
        /// </summary>
        public Rect(float x, float y, float width, float height)
        {
        }
    }

    /// <summary>No renderer here: the texture keeps its size and stays blank.</summary>
    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }

    /// <summary>A phone's portrait size.</summary>
    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        string shown;

        public string text
        {
            get { return shown; }
            set
            {
                if (value != shown)
                {
                    System.Console.WriteLine(name + ": " + value);
                }
                shown = value;
            }
        }
    }

    public class Slider : Component
    {
        float shown;
        /// <summary>
        /// A plain Action with no argument, where Unity's Slider has a UnityEvent that passes the
        /// new value.
        /// </summary>
        public System.Action onValueChanged;

        /// <summary>Kept between 0 and 1; a change runs onValueChanged.</summary>
        public float value
        {
            get { return shown; }
            set
            {
                float old = shown;
                shown = System.Math.Clamp(value, 0f, 1f);
                if (shown != old && onValueChanged != null)
                {
                    onValueChanged();
                }
            }
        }
    }

    public class Button : Component, ISubmitHandler
    {
        public bool interactable = true;
        public System.Action onClick;

        /// <summary>Runs the click listeners only while interactable.</summary>
        public void OnSubmit()
        {
            if (interactable && onClick != null)
            {
                onClick();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current;
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public interface ISubmitHandler
    {
        void OnSubmit();
    }

    public static class ExecuteEvents
    {
        public static readonly System.Action<ISubmitHandler> submitHandler = h => h.OnSubmit();

        public static void Execute(GameObject target, PointerEventData data, System.Action<ISubmitHandler> handler)
        {
            target.components.OfType<ISubmitHandler>().ToList().ForEach(handler);
        }
    }
}
