// Stand-in for the Unity engine's scripting API: objects, components, coroutines, input, hit tests,
// PlayerPrefs and the like, with only the members that the scripts call. It draws nothing; the
// frames, scenes and clicks are driven by Host (Host.cs), on simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // Set when its scene is unloaded: from then on the object compares equal to null.
        internal bool destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool x_gone = x is null || x.destroyed;
            bool y_gone = y is null || y.destroyed;
            if (x_gone || y_gone) return x_gone && y_gone;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object obj) { return obj != null; }
        public override bool Equals(object other) { return other is Object obj && this == obj; }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>The first live component of type T on an active object of the scene.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return Host.objects.Where(go => go.activeSelf).SelectMany(go => go.components).OfType<T>().FirstOrDefault();
        }
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        // A blank object of the loaded scene: GetComponent adds what is asked for.
        internal bool placeholder;

        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            // Each object stands apart from the others, so clicks and overlaps single it out.
            transform.localPosition = new Vector3(Host.objects.Count + 1, 0f, 0f);
            Host.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            // Unity would also send OnEnable here, and OnDisable when value is false; this stub
            // only runs the Awake of scripts that have not yet woken.
            if (value) Host.Activated(this);
        }

        public T GetComponent<T>() where T : Component
        {
            T found = Find<T>();
            return found != null || !placeholder ? found : AddComponent<T>();
        }

        internal T Find<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (placeholder) Host.Fill(component);
            if (component is MonoBehaviour behaviour) Host.Added(behaviour);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        public Vector3 localPosition { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Here this is only a flag: setting it sends nothing, where Unity sends OnEnable or
        /// OnDisable to the script.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Host.StopCoroutine(this, routine); }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Waits while keepWaiting is true, checked once a frame.</summary>
    public abstract class CustomYieldInstruction : YieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal Coroutine waiting;
        internal CustomYieldInstruction custom;
        internal float resume_at;
        internal int resume_frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
    }

    /// <summary>A unit box around its object's position.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class Collider2D : Behaviour { }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public class SpriteRenderer : Component
    {
        public bool enabled { get; set; } = true;
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    /// <summary>Screen points and world points are the same in the stand-in.</summary>
    public class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectOfType<Camera>(); } }

        public Ray ScreenPointToRay(Vector3 position) { return new Ray(position); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Ray(Vector3 origin) { this.origin = origin; }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>Hits the front-most enabled collider of an active object under the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            // maxDistance is ignored in this stub, unlike Unity. The hit is the active object with
            // an enabled collider within half a unit of the ray's x and y, taking the lowest z
            // first.
            GameObject front = Host.FrontMost<Collider>(ray.origin, c => c.enabled);
            hit = new RaycastHit { transform = front ? front.transform : null };
            return front;
        }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point)
        {
            GameObject front = Host.FrontMost<Collider2D>(point, c => c.enabled);
            return front ? front.Find<Collider2D>() : null;
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
        internal static bool pressed;
        internal static bool down;
        internal static bool up;

        /// <summary>
        /// Only button 0 can report a press in this stub; Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Application
    {
        /// <summary>Opens nothing: the address goes to the host's log.</summary>
        public static void OpenURL(string url) { Host.Log("open " + url); }
    }

    /// <summary>Reads Resources/&lt;path&gt;.txt beside the program.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : TextAsset, new()
        {
            string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return System.IO.File.Exists(file) ? new T { name = path, text = System.IO.File.ReadAllText(file) } : null;
        }
    }

    /// <summary>Posts at once, when made; a failure is kept in error.</summary>
    public class WWW : CustomYieldInstruction
    {
        public string error { get; }

        public WWW(string url, byte[] postData)
        {
            try
            {
                // The five-second limit is the stub's own. The post blocks the frame until it
                // answers, where Unity's WWW runs in the background, and a post that takes longer
                // ends with its message in error.
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
                {
                    var content = new ByteArrayContent(postData);
                    content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    var response = client.Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = content });
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            Host.Log("post " + url + (error == null ? string.Empty : " failed: " + error));
        }

        public override bool keepWaiting { get { return false; } }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height = 8f) { }
    }
}
