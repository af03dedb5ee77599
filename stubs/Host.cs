// Stand-in for the Unity engine's player: the scene loader, the frame loop with its coroutines,
// clicks and contacts, on simulated time. It opens no window. A scene is loaded from its script
// (Opening → OpeningManager, StageNN → ManagerNN, Ending → EndingManager) and blank placeholder
// objects, then the scene's values in <scene_folder>/<Scene>.json; the engine's scenes and art
// are not shipped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public static float frame_time = 1f / 60f;
        public static string scene_folder = Path.Combine(AppContext.BaseDirectory, "scenes");
        /// <summary>What the stand-ins report: sounds, music, ads, addresses, posts, scene loads, errors.</summary>
        public static readonly List<string> log = new List<string>();
        /// <summary>The loaded scene's script.</summary>
        public static MonoBehaviour script { get; private set; }
        /// <summary>The game's scripts, where a scene's script is looked for.</summary>
        public static Assembly scripts;
        /// <summary>Set when a scene with no script is asked for: the run ends there.</summary>
        public static bool ended { get; private set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string pending_scene;
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static HashSet<(GameObject self, GameObject other)> contacts = new HashSet<(GameObject, GameObject)>();
        static List<MonoBehaviour> loading;
        static GameObject hover;
        static GameObject pressed_on;
        static int frame;

        public static void Log(string line) { log.Add(line); }

        // ------------------------------------------------------------------ scenes

        public static bool Load(string scene)
        {
            foreach (var obj in objects)
            {
                obj.destroyed = true;
                obj.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            contacts.Clear();
            hover = pressed_on = null;
            pending_scene = null;
            script = null;

            string name = scene.StartsWith("Stage") ? "Manager" + scene.Substring(5) : scene + "Manager";
            Type type = scripts.GetTypes().FirstOrDefault(t => t.Name == name && t.IsSubclassOf(typeof(MonoBehaviour)));
            if (type == null)
            {
                Log("scene " + scene + " has no script here: the run ends");
                ended = true;
                return false;
            }
            ended = false;
            SceneManager.active = scene;

            loading = new List<MonoBehaviour>();
            new GameObject("Main Camera").AddComponent<Camera>();
            script = (MonoBehaviour)Make(type.Name).AddComponent(type);
            using (var json = JsonDocument.Parse(File.ReadAllText(Path.Combine(scene_folder, scene + ".json"))))
            {
                Apply(script, json.RootElement);
            }
            var added = loading;
            loading = null;
            added.Remove(script);
            added.Add(script);

            Log("scene " + scene);
            foreach (var b in added.Where(b => b.gameObject.activeSelf)) Awake(b);
            foreach (var b in added.Where(Live)) Begin(b);
            return true;
        }

        /// <summary>A blank placeholder object: GetComponent adds what is asked for, filled the same way.</summary>
        public static GameObject Make(string name)
        {
            return new GameObject(name) { placeholder = true };
        }

        /// <summary>Adds a T on a new placeholder and runs its Awake and Start at once.</summary>
        public static MonoBehaviour Place(Type type)
        {
            var behaviour = (MonoBehaviour)Make(type.Name).AddComponent(type);
            Begin(behaviour);
            return behaviour;
        }

        // Serialized fields, as Unity's: public or [SerializeField], declared on the script's classes.
        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))) yield return f;
                }
            }
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
        static Type Element(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }
        static bool IsUnity(Type t) { return typeof(Object).IsAssignableFrom(t); }

        static object Sequence(Type t, IEnumerable<object> items)
        {
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(Element(t)));
            foreach (var item in items) list.Add(item);
            if (!t.IsArray) return list;
            var array = Array.CreateInstance(Element(t), list.Count);
            list.CopyTo(array, 0);
            return array;
        }

        static object MakeObject(Type t, string name)
        {
            if (t == typeof(GameObject)) return Make(name);
            if (typeof(Component).IsAssignableFrom(t)) return Make(name).AddComponent(t);
            var obj = (Object)Activator.CreateInstance(t);
            obj.name = name;
            return obj;
        }

        /// <summary>
        /// Gives each serialized field its blank value: Unity objects a placeholder named after the
        /// field (arrays and lists of them 5), strings "", other arrays and lists empty, events new,
        /// serializable structs and classes their own fields.
        /// </summary>
        internal static void Fill(object target)
        {
            foreach (var f in Serialized(target.GetType()))
            {
                object value = f.GetValue(target);
                Type t = f.FieldType;
                if (IsUnity(t))
                {
                    if (!(value is Object obj && obj != null)) value = MakeObject(t, f.Name);
                }
                else if (t.IsArray || IsList(t))
                {
                    value ??= Sequence(t, Enumerable.Range(0, IsUnity(Element(t)) ? 5 : 0).Select(i => MakeObject(Element(t), f.Name)));
                }
                else if (t == typeof(string))
                {
                    value ??= string.Empty;
                }
                else if (t == typeof(UnityEvent))
                {
                    value ??= new UnityEvent();
                }
                else if (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsEnum)
                {
                    value ??= Activator.CreateInstance(t);
                    Fill(value);
                }
                f.SetValue(target, value);
            }
        }

        /// <summary>Sets the fields named in a scene file; a nested object sets a component's own fields.</summary>
        static void Apply(object target, JsonElement json)
        {
            foreach (var p in json.EnumerateObject())
            {
                var f = Serialized(target.GetType()).FirstOrDefault(x => x.Name == p.Name)
                    ?? throw new InvalidDataException(target.GetType().Name + " has no serialized field " + p.Name);
                f.SetValue(target, Value(f.FieldType, p.Value, f.GetValue(target)));
            }
        }

        static object Value(Type t, JsonElement json, object current)
        {
            if (IsUnity(t))
            {
                if (json.ValueKind == JsonValueKind.String) return MakeObject(t, json.GetString());
                if (json.TryGetProperty("name", out var name)) return Target(t, name.GetString(), json);
                Apply(current, json);
                return current;
            }
            if (t.IsArray || IsList(t)) return Sequence(t, json.EnumerateArray().Select(x => Value(Element(t), x, null)).ToList());
            if (t == typeof(UnityEvent))
            {
                // A list of the scene script's public methods, as the inspector wires them.
                var e = new UnityEvent();
                var target = script;
                foreach (var m in json.EnumerateArray())
                {
                    var method = target.GetType().GetMethod(m.GetString(), Type.EmptyTypes)
                        ?? throw new InvalidDataException(target.GetType().Name + " has no method " + m.GetString());
                    e.AddListener(() => method.Invoke(target, null));
                }
                return e;
            }
            if (t.IsEnum) return Enum.Parse(t, json.GetString());
            if (t == typeof(string)) return json.GetString();
            if (t == typeof(int)) return json.GetInt32();
            if (t == typeof(float)) return json.GetSingle();
            if (t == typeof(bool)) return json.GetBoolean();
            object obj = current ?? Activator.CreateInstance(t);
            Fill(obj);
            Apply(obj, json);
            return obj;
        }

        /// <summary>
        /// What a tap hits: a placeholder so named, with a collider, in its start state, where
        /// "active", "collider" or "sprite" false says that it starts hidden, with its collider off,
        /// or with its SpriteRenderer off, and "sprite" N that it starts on the Nth sprite of its SpriteController.
        /// </summary>
        static object Target(Type t, string name, JsonElement json)
        {
            var obj = MakeObject(t, name);
            var go = obj as GameObject ?? ((Component)obj).gameObject;
            go.AddComponent<Collider>().enabled = StartsOn(json, "collider");
            if (!StartsOn(json, "sprite")) go.GetComponent<SpriteRenderer>().enabled = false;
            if (json.TryGetProperty("sprite", out var sprite) && sprite.ValueKind == JsonValueKind.Number)
            {
                var controller = go.components.FirstOrDefault(c => c.GetType().Name == "SpriteController") ?? go.AddComponent(scripts.GetType("SpriteController"));
                controller.GetType().GetMethod("ChangeNum").Invoke(controller, new object[] { sprite.GetInt32() });
            }
            go.SetActive(StartsOn(json, "active"));
            return obj;
        }

        static bool StartsOn(JsonElement json, string state)
        {
            return !json.TryGetProperty(state, out var on) || on.ValueKind != JsonValueKind.False;
        }

        // ------------------------------------------------------------------ behaviours

        internal static void Added(MonoBehaviour b)
        {
            behaviours.Add(b);
            if (loading != null) loading.Add(b);
            else if (b.gameObject.activeSelf) Awake(b);
        }

        // Awake waits for its object to be active.
        internal static void Activated(GameObject obj)
        {
            if (loading != null) return;
            foreach (var b in obj.components.OfType<MonoBehaviour>().Where(b => !b.awoken && behaviours.Contains(b)).ToList()) Awake(b);
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeSelf; }

        static void Awake(MonoBehaviour b)
        {
            b.awoken = true;
            Call(b, "Awake");
        }

        static void Begin(MonoBehaviour b)
        {
            b.started = true;
            if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
        }

        // Messages are found by name on the script's classes, private ones too.
        static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var found)) return found;
            for (var t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            }
            return methods[(type, name, args)] = found;
        }

        static object Call(MonoBehaviour b, string name, params object[] args)
        {
            var method = Method(b.GetType(), name, args.Length);
            if (method == null) return null;
            try
            {
                return method.Invoke(b, args);
            }
            catch (Exception e)
            {
                Report(e);
                return null;
            }
        }

        static void Send(GameObject obj, string message, params object[] args)
        {
            foreach (var b in obj.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList()) Call(b, message, args);
        }

        /// <summary>As the engine does, an exception is logged and the frame goes on.</summary>
        public static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Log("error " + e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e);
        }

        /// <summary>Sends OnApplicationPause to every live script.</summary>
        public static void Pause(bool pause)
        {
            foreach (var b in behaviours.Where(Live).ToList()) Call(b, "OnApplicationPause", pause);
        }

        // ------------------------------------------------------------------ coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = coroutines.FirstOrDefault(x => ReferenceEquals(x.owner, owner) && x.routine == routine);
            if (c != null) Drop(c);
        }

        // A stopped coroutine is gone, and those that wait on it wait for ever.
        static void Drop(Coroutine c)
        {
            coroutines.Remove(c);
            c.waiters.ForEach(Drop);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
            foreach (var w in c.waiters)
            {
                w.waiting = null;
                Resume(w);
            }
        }

        static void Resume(Coroutine c)
        {
            while (true)
            {
                bool more;
                try
                {
                    more = c.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    Drop(c);
                    return;
                }
                if (!more)
                {
                    Finish(c);
                    return;
                }
                object current = c.routine.Current;
                c.resume_frame = frame + 1;
                c.resume_at = 0f;
                c.custom = null;
                if (current is WaitForSeconds wait) c.resume_at = Time.time + wait.seconds;
                else if (current is CustomYieldInstruction custom) c.custom = custom;
                else if (current is IEnumerator || current is Coroutine)
                {
                    var child = current as Coroutine ?? StartCoroutine(c.owner, (IEnumerator)current);
                    if (child.done) continue;
                    if (!coroutines.Contains(child))
                    {
                        Drop(c);
                        return;
                    }
                    c.waiting = child;
                    child.waiters.Add(c);
                }
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            return c.waiting == null && coroutines.Contains(c) && frame >= c.resume_frame
                && Time.time + 0.0001f >= c.resume_at && (c.custom == null || !c.custom.keepWaiting);
        }

        /// <summary>True when no coroutine waits on time, a frame or a request.</summary>
        public static bool Idle { get { return coroutines.All(c => c.waiting != null); } }

        // ------------------------------------------------------------------ frames

        /// <summary>
        /// One frame: Start of new scripts, contacts, mouse messages, Update, then the coroutines;
        /// a scene asked for during the frame is loaded at its end.
        /// </summary>
        public static void Step()
        {
            frame++;
            Time.deltaTime = frame_time;
            Time.time += frame_time;
            foreach (var b in behaviours.Where(b => !b.started && Live(b)).ToList()) Begin(b);
            Contacts();
            Mouse();
            foreach (var b in behaviours.Where(b => b.started).ToList())
            {
                if (Live(b)) Call(b, "Update");
            }
            foreach (var c in coroutines.ToList())
            {
                if (Ready(c)) Resume(c);
            }
            Input.down = Input.up = false;
            if (pending_scene != null) Load(pending_scene);
        }

        /// <summary>Steps at least one frame, then on until Idle, the run ends, or max_seconds pass.</summary>
        public static void Run(float max_seconds = 60f)
        {
            float end = Time.time + max_seconds;
            do
            {
                Step();
            } while (!ended && !Idle && Time.time < end);
        }

        // ------------------------------------------------------------------ clicks and contacts

        /// <summary>The object of that name with a collider, shown or hidden; one that takes a hit first.</summary>
        public static GameObject Find(string name)
        {
            var found = objects.Where(o => o.name == name && o.Find<Collider>() != null).ToList();
            return found.FirstOrDefault(o => o.activeSelf && o.Find<Collider>().enabled) ?? found.FirstOrDefault();
        }

        /// <summary>A press on the object for one frame, then a release.</summary>
        public static void Tap(GameObject target)
        {
            Press(target);
            Step();
            Release();
        }

        public static void Press(GameObject target)
        {
            Input.mousePosition = target.transform.localPosition;
            Input.pressed = Input.down = true;
        }

        /// <summary>Moves a held press onto the target, or off every object when null.</summary>
        public static void Move(GameObject target)
        {
            Input.mousePosition = target ? target.transform.localPosition : new Vector3(-1f, -1f, 0f);
        }

        public static void Release()
        {
            Input.pressed = false;
            Input.up = true;
        }

        internal static GameObject FrontMost<T>(Vector3 point, Func<T, bool> hits) where T : Component
        {
            return objects.Where(o => o.activeSelf && o.Find<T>() is T c && hits(c)
                    && Math.Abs(o.transform.localPosition.x - point.x) < 0.5f && Math.Abs(o.transform.localPosition.y - point.y) < 0.5f)
                .OrderBy(o => o.transform.localPosition.z).FirstOrDefault();
        }

        static void Mouse()
        {
            GameObject hit = Input.pressed || Input.up ? FrontMost<Collider>(Input.mousePosition, c => c.enabled) : null;
            if (Input.down && hit)
            {
                pressed_on = hit;
                Send(hit, "OnMouseDown");
            }
            if (hover && hover != hit) Send(hover, "OnMouseExit");
            hover = hit;
            if (hover && Input.pressed) Send(hover, "OnMouseOver");
            if (Input.up)
            {
                if (pressed_on) Send(pressed_on, "OnMouseUp");
                if (hover) Send(hover, "OnMouseExit");
                pressed_on = hover = null;
            }
        }

        static bool Receives(GameObject obj)
        {
            return obj.components.OfType<MonoBehaviour>().Any(b => new[] { "Trigger", "Collision" }
                .Any(kind => new[] { "Enter", "Stay", "Exit" }.Any(phase => Method(b.GetType(), "On" + kind + phase, 1) != null)));
        }

        // Unit boxes that overlap send OnTrigger* (either is a trigger) or OnCollision* to the receiving side.
        static void Contacts()
        {
            var colliders = objects.Where(o => o.activeSelf && o.Find<Collider>() is Collider c && c.enabled).ToList();
            var now = new HashSet<(GameObject, GameObject)>();
            foreach (var self in colliders.Where(Receives))
            {
                foreach (var other in colliders.Where(o => o != self))
                {
                    Vector3 a = self.transform.localPosition, b = other.transform.localPosition;
                    if (Math.Abs(a.x - b.x) < 1f && Math.Abs(a.y - b.y) < 1f && Math.Abs(a.z - b.z) < 1f) now.Add((self, other));
                }
            }
            foreach (var pair in now) Contact(pair, contacts.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList()) Contact(pair, "Exit");
            contacts = now;
        }

        static void Contact((GameObject self, GameObject other) pair, string phase)
        {
            var other = pair.other.Find<Collider>();
            if (pair.self.Find<Collider>().isTrigger || other.isTrigger) Send(pair.self, "OnTrigger" + phase, other);
            else Send(pair.self, "OnCollision" + phase, new Collision { gameObject = pair.other });
        }
    }
}
