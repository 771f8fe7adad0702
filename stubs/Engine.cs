// Stand-in for the Unity engine, which cannot run here: not the engine, only the members that the
// scripts in src/ call, and a plain host loop (Engine) that sends their messages and runs their
// coroutines. The program that plays the game (example/) builds the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Copies the whole hierarchy with every component and field value; fields that point into
        /// the original point into the copy, assets stay shared. The copy is a live scene root.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The position and rotation are ignored here, unlike Unity, which places the copy at
            // them.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            Copy(source, map);
            foreach (Object copy in map.Values)
                for (Type t = copy.GetType(); t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(copy, Remap(f.GetValue(copy), map));
            GameObject clone = (GameObject)map[source];
            clone.transform.parent = null;
            Engine.roots.Add(clone);
            return map[original];
        }

        static void Copy(GameObject go, Dictionary<Object, Object> map)
        {
            map[go] = (Object)go.MemberwiseClone();
            foreach (Component c in go.components)
                map[c] = (Object)c.MemberwiseClone();
            foreach (Transform child in go.transform.children)
                Copy(child.gameObject, map);
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                Array copied = (Array)array.Clone();
                for (int i = 0; i < copied.Length; i++)
                    copied.SetValue(Remap(copied.GetValue(i), map), i);
                return copied;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copied = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copied.Add(Remap(item, map));
                return copied;
            }
            return value;
        }

        /// <summary>Takes the object and its children out of the scene.</summary>
        public static void Destroy(Object obj)
        {
            // This stub takes the object out of the scene at once and accepts only a GameObject,
            // so destroying a component throws. Unity delays destruction to the end of the frame
            // and can destroy a single component.
            GameObject go = (GameObject)obj;
            go.transform.SetParent(null, false);
            Engine.roots.Remove(go);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
            foreach (Transform child in go.transform.children)
                MarkDestroyed(child.gameObject);
        }
    }

    public class GameObject : Object
    {
        internal bool active = true;
        internal List<Component> components = new List<Component>();
        public string tag;
        public Transform transform { get; private set; }

        /// <summary>Every object here is a UI object, so its Transform is a RectTransform.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<RectTransform>();
        }

        public bool activeInHierarchy => active && !destroyed &&
            (transform.parent == null ? Engine.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes here, unlike Unity, which also sends OnEnable or OnDisable.
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next frame here, unlike Unity, which calls it during
            // AddComponent on an active object.
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            // Inactive children are searched too here, unlike Unity, which by default skips
            // inactive objects.
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (found == null)
                    found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (parent != null)
                parent.children.Remove(this);
            else
                Engine.roots.Remove(gameObject);
            parent = newParent;
            if (parent != null)
                parent.children.Add(this);
        }

        /// <summary>The children, in order.</summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetAsFirstSibling()
        {
            parent.children.Remove(this);
            parent.children.Insert(0, this);
        }

        /// <summary>Turns the object in the screen plane; the stand-in keeps no world position.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            eulerAngles.z = (eulerAngles.z + (axis.z < 0 ? -angle : angle) + 360) % 360;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
        public Rect rect => new Rect { width = sizeDelta.x, height = sizeDelta.y };
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float until;
        internal int frame;

        internal bool Step()
        {
            frame = Engine.frame;
            if (!Engine.Guard(() => routine.MoveNext()))
                return false;
            until = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>The host loop: the host registers its scenes by name and runs the frames.</summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> roots = new List<GameObject>();
        public static string scene;
        public static bool running;
        internal static string loading;
        internal static int frame;
        static readonly List<Coroutine> routines = new List<Coroutine>();

        public static void Frame(float step)
        {
            if (loading != null)
            {
                foreach (GameObject root in roots.ToArray())
                    Object.Destroy(root);
                routines.Clear();
                scene = loading;
                loading = null;
                scenes[scene]();
            }
            frame++;
            Time.deltaTime = step;
            Time.time += step;
            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour b in live)
                if (!b.awoken && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
            foreach (MonoBehaviour b in live)
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (MonoBehaviour b in live)
                if (b.started && Runs(b))
                    Send(b, "Update");
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                    routines.Remove(c);
                else if (c.frame < frame && Time.time >= c.until && !c.Step())
                    routines.Remove(c);
            }
            foreach (MonoBehaviour b in live)
                if (b.started && Runs(b))
                    Send(b, "LateUpdate");
        }

        static bool Runs(MonoBehaviour b) => b.awoken && b.enabled && b.gameObject.activeInHierarchy;

        internal static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray())
                Collect(root, list);
            return list;
        }

        static void Collect(GameObject go, List<MonoBehaviour> list)
        {
            if (!go.active)
                return;
            foreach (Component c in go.components)
                if (c is MonoBehaviour b)
                    list.Add(b);
            foreach (Transform child in go.transform.children.ToArray())
                Collect(child.gameObject, list);
        }

        internal static void Send(MonoBehaviour b, string message)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m != null)
                Guard(() => { m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null); return true; });
        }

        /// <summary>As the engine does, an exception in a script is logged and the frame goes on.</summary>
        public static bool Guard(Func<bool> call)
        {
            try
            {
                return call();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return false;
            }
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            if (c.Step())
                routines.Add(c);
            return c;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920 here, unlike Unity, which gives the real screen size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Application
    {
        /// <summary>Set by the host.</summary>
        public static string persistentDataPath;

        /// <summary>Sends OnApplicationQuit to every live behaviour and ends the host's loop.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in Engine.Behaviours())
                if (b.gameObject.activeInHierarchy)
                    Engine.Send(b, "OnApplicationQuit");
            Engine.running = false;
        }

        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// Public properties are written too here, unlike Unity's JsonUtility, which writes only
        /// serializable fields.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException(e.Message, e);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The current scene's objects go and the named scene loads at the next frame.</summary>
        public static void LoadScene(string name) => Engine.loading = name;
    }
}
