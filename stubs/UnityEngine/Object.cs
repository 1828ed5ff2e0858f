// Stand-in for the Unity engine: objects, components, game objects, the player loop and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<Object> Live = new List<Object>();
        internal bool destroyed;

        public string name { get; set; }

        public Object()
        {
            lock (Live) Live.Add(this);
        }

        internal static Object[] Snapshot()
        {
            lock (Live) return Live.ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in Snapshot())
                if (o is Component c && c && type.IsInstanceOfType(c) && c.gameObject && c.gameObject.activeSelf)
                    return c;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is Component c && c.go != null)
                return (T)(Object)Clone(c.gameObject, c);
            if (original is GameObject g)
                return (T)(Object)Clone(g, null);
            var copy = (Object)original.MemberwiseClone();
            lock (Live) Live.Add(copy);
            return (T)copy;
        }

        // Copies a GameObject with its components and returns the copy of `wanted` (or the new GameObject).
        static object Clone(GameObject source, Component wanted)
        {
            var g = new GameObject(source.name + "(Clone)");
            g.active = source.active;
            object result = g;
            var copies = new List<Component>();
            foreach (var c in source.components)
            {
                // A shallow copy: fields pointing at other components or objects of the source
                // still point at the originals, whereas Unity remaps references inside the cloned
                // object to the clones.
                var k = (Component)c.MemberwiseClone();
                k.go = g;
                k.awoken = k.started = false;
                g.components.Add(k);
                lock (Live) Live.Add(k);
                copies.Add(k);
                if (ReferenceEquals(c, wanted)) result = k;
            }
            if (g.active)
                foreach (var k in copies) PlayerLoop.Wake(k);
            return result;
        }

        /// <summary>
        /// Takes effect at once and sends OnDestroy with no OnDisable; Unity delays destruction to
        /// the end of the frame and calls OnDisable first on an enabled component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
                foreach (var c in g.components.ToArray()) Destroy(c);
            if (obj is Component k)
            {
                PlayerLoop.Send(k, "OnDestroy");
                PlayerLoop.StopAll(k);
                k.go?.components.Remove(k);
            }
            obj.destroyed = true;
            lock (Live) Live.Remove(obj);
        }

        // No scene is ever unloaded here, so every object already stays.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;

        public GameObject gameObject => go;

        public T GetComponent<T>() => go != null ? go.GetComponent<T>() : default(T);
    }

    public sealed class Coroutine
    {
        internal Coroutine() { }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            PlayerLoop.Begin(this, routine);
            return new Coroutine();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
        }

        public bool activeSelf => active;

        public T AddComponent<T>() where T : Component, new() => (T)Add(typeof(T));

        Component Add(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Exists(c => r.type.IsInstanceOfType(c))) Add(r.type);
            var k = (Component)Activator.CreateInstance(type);
            k.go = this;
            k.name = name;
            components.Add(k);
            if (active) PlayerLoop.Wake(k);
            return k;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t) return t;
            return default(T);
        }

        /// <summary>
        /// Deactivating sends no OnDisable and leaves the components' coroutines running, while
        /// Unity sends OnDisable and stops them.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value == active || destroyed) return;
            active = value;
            if (value)
                foreach (var c in components.ToArray())
                    if (active && c) PlayerLoop.Wake(c);
        }
    }

    public static class PlayerLoop
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public double since;
            public int frame;
            public bool done;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Reset()
        {
            foreach (var o in Object.Snapshot()) Object.Destroy(o);
            lock (Object.Live) Object.Live.Clear();
            routines.Clear();
            Time.t = 0;
            Time.frameCount = 0;
            SceneManager.RequestedScene = null;
        }

        static void Frame()
        {
            Time.t += Time.deltaTime;
            Time.frameCount++;
            var comps = Object.Snapshot().OfType<Component>().Where(c => c && c.go && c.go.active).ToList();
            foreach (var c in comps)
                if (!c.started && c && c.go.active)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            foreach (var c in comps)
                if (c && c.go.active) Send(c, "Update");
            Resume(Due);
            Resume(r => r.wait is WaitForEndOfFrame);
        }

        static bool Due(Routine r)
        {
            switch (r.wait)
            {
                case WaitForEndOfFrame _: return false;
                case WaitForSeconds w: return Time.t + 1e-5 >= r.since + w.seconds;
                case WWW w: return w.isDone;
                // Any other yield, null, a nested IEnumerator or a Coroutine included, resumes on
                // the next frame; Unity waits for a yielded coroutine to finish first.
                default: return true;
            }
        }

        static void Resume(Func<Routine, bool> ready)
        {
            foreach (var r in routines.ToArray())
                if (!r.done && r.frame < Time.frameCount && ready(r)) Advance(r);
            routines.RemoveAll(r => r.done);
        }

        internal static void Begin(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            if (!r.owner) r.done = true;
            if (r.done) return;
            try
            {
                if (r.body.MoveNext())
                {
                    r.wait = r.body.Current;
                    r.since = Time.t;
                    r.frame = Time.frameCount;
                }
                else r.done = true;
            }
            catch (Exception e)
            {
                r.done = true;
                Debug.LogError(e);
            }
        }

        internal static void StopAll(Component owner)
        {
            foreach (var r in routines)
                if (ReferenceEquals(r.owner, owner)) r.done = true;
        }

        // Awake once, then OnEnable, as when a component becomes active.
        internal static void Wake(Component c)
        {
            if (!c) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c && c.go.active) Send(c, "OnEnable");
        }

        // Calls a parameterless Unity message if the component's type (or a base type) declares it.
        internal static void Send(Component c, string message)
        {
            var key = (c.GetType(), message);
            MethodInfo m;
            lock (methods)
                if (!methods.TryGetValue(key, out m))
                {
                    for (var t = c.GetType(); m == null && t != null && t != typeof(Component); t = t.BaseType)
                        m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                            | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    methods[key] = m;
                }
            if (m == null) return;
            try
            {
                m.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
