// A plain stand-in for the Unity engine, not the engine: only the members that the game's scripts,
// the example host and the tests call. This file: objects, components and their lifecycle, frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            GameObject clone = original.Clone(null, map);
            // References into the original hierarchy point at the clone's own parts.
            foreach (MonoBehaviour c in map.Values.OfType<MonoBehaviour>())
                for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is object v && map.TryGetValue(v, out object part))
                            f.SetValue(c, part);
            clone.transform.position = position;
            clone.Awake();
            return clone;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        public static void DontDestroyOnLoad(GameObject target) => target.dontDestroyOnLoad = true;

        public static T FindObjectOfType<T>() where T : Object => GameObject.Every<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        internal bool started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> world = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool prefab;
        internal bool dontDestroyOnLoad;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        /// <summary>A prefab (and its children) stays out of the running scene until instantiated.</summary>
        public GameObject(string name = "GameObject", GameObject parent = null, bool prefab = false)
        {
            this.name = name;
            this.prefab = prefab || parent != null && parent.prefab;
            transform = new Transform { gameObject = this };
            if (parent != null)
            {
                transform.parent = parent.transform;
                parent.transform.children.Add(transform);
            }
            if (!this.prefab) world.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (!prefab) Engine.Send(c, "Awake");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) => world.Where(g => g.tag == tag).ToArray();

        /// <summary>The components of type T on every object in the running scene, as they are now.</summary>
        internal static List<T> Every<T>() => world.SelectMany(g => g.components).OfType<T>().ToList();

        internal GameObject Clone(GameObject parent, Dictionary<object, object> map)
        {
            var g = new GameObject(name, parent) { tag = tag, layer = layer };
            g.transform.position = transform.position;
            g.transform.localScale = transform.localScale;
            g.transform.eulerAngles = transform.eulerAngles;
            map[this] = g;
            foreach (Component c in components)
            {
                Component copy = c.Copy();
                copy.gameObject = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in transform.children) child.gameObject.Clone(g, map);
            return g;
        }

        internal void Awake()
        {
            foreach (Component c in components.ToList()) Engine.Send(c, "Awake");
            foreach (Transform child in transform.children.ToList()) child.gameObject.Awake();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 _position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;
        public Transform parent { get; internal set; }

        /// <summary>Children move along with their parent.</summary>
        public Vector3 position
        {
            get => _position;
            set
            {
                foreach (Transform child in children) child.position += value - _position;
                _position = value;
            }
        }

        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) =>
            eulerAngles = new Vector3((eulerAngles.x + xAngle) % 360, (eulerAngles.y + yAngle) % 360, (eulerAngles.z + zAngle) % 360);
    }

    /// <summary>
    /// Not part of the engine's API: the host's handle on this stand-in. It registers scene builders,
    /// runs frames with what is held, and receives what happens (sounds, logs, loads, destroys).
    /// </summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static Action<string> output = _ => { };
        public static int frame;
        internal static readonly List<Object> doomed = new List<Object>();
        internal static string sceneToLoad;

        /// <summary>One frame: Start of new components, physics, Update, then the end of the frame.</summary>
        public static void Step(ICollection<string> held)
        {
            frame++;
            Input.Hold(held);
            foreach (Component c in GameObject.Every<Component>().Where(c => !c.started))
            {
                c.started = true;
                Send(c, "Start");
            }
            Physics2D.Simulate(Time.deltaTime);
            foreach (Component c in GameObject.Every<Component>().Where(c => c.started)) Send(c, "Update");
            EndFrame();
        }

        /// <summary>Applies the frame's destroys, then a scene load.</summary>
        public static void EndFrame()
        {
            foreach (Object o in doomed.ToList()) Remove(o, true);
            doomed.Clear();
            if (sceneToLoad == null) return;
            SceneManager.active = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject g in GameObject.world.Where(g => !g.dontDestroyOnLoad).ToList()) Remove(g, false);
            output("load " + SceneManager.active);
            scenes[SceneManager.active]();
            EndFrame();
        }

        /// <summary>Removes every object at once and restores time and input, for a fresh start.</summary>
        public static void Clear()
        {
            foreach (GameObject g in GameObject.world.ToList()) Remove(g, false);
            doomed.Clear();
            sceneToLoad = null;
            frame = 0;
            Time.timeScale = 1;
            Input.Hold(new string[0]);
            Input.Hold(new string[0]);
        }

        static void Remove(Object o, bool report)
        {
            if (o.destroyed) return;
            o.destroyed = true;
            if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            var g = (GameObject)o;
            if (report) output("destroyed " + g.name);
            GameObject.world.Remove(g);
            g.transform.parent?.children.Remove(g.transform);
            foreach (Component k in g.components) k.destroyed = true;
            foreach (Transform child in g.transform.children.ToList()) Remove(child.gameObject, false);
        }

        /// <summary>Calls a script's own message method by name, as the engine does.</summary>
        internal static void Send(Component c, string method, params object[] args)
        {
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && m.GetParameters().Length == args.Length)
                m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void SendAll(GameObject g, string method, object arg)
        {
            foreach (Component c in g.components.ToList()) Send(c, method, arg);
        }
    }
}
