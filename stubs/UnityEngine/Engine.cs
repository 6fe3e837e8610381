// Stand-in for the Unity engine's player loop, with the host's entry points: register and load a
// scene, step a frame of 1/60 s, press a key, mark a prefab, find what is in the scene. Messages are
// found by name; Destroy and scene loads are carried out at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame is exactly this long here, unlike in Unity, whose deltaTime follows real
        /// frame time.
        /// </summary>
        public const float FrameTime = 1f / 60;
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> _objects = new List<GameObject>();
        internal static readonly List<Component> _all = new List<Component>();
        internal static readonly List<Object> _destroyQueue = new List<Object>();
        internal static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>();
        internal static bool _building;
        internal static string _pendingScene;
        static readonly List<Routine> _routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static int _frame;
        static double _time;

        class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public bool invoke, done;
            public IEnumerator it;
            public int frame;
            public double at;
        }

        /// <summary>Destroys everything, kept objects too, and loads the scene afresh.</summary>
        public static void Start(string scene)
        {
            Unload(true);
            _routines.Clear();
            _destroyQueue.Clear();
            _time = 0;
            Time.timeScale = 1;
            Load(scene);
        }

        public static void Press(KeyCode key) { _pressed.Add(key); }
        public static void Prefab(GameObject root) { root._prefab = true; }
        public static GameObject Find(string name) { return _objects.Find(g => g.name == name && g.IsLive); }
        public static IEnumerable<T> All<T>() where T : Component
        {
            return _all.OfType<T>().Where(c => c.gameObject.IsLive).ToList();
        }

        public static void Step()
        {
            _frame++;
            Time.unscaledDeltaTime = FrameTime;
            // smoothDeltaTime is set equal to deltaTime, while Unity smooths it over recent
            // frames.
            Time.deltaTime = Time.smoothDeltaTime = FrameTime * Time.timeScale;
            _time += Time.deltaTime;
            for (int i = 0; i < _all.Count; i++)
            {
                var b = _all[i] as MonoBehaviour;
                if (b != null && !b._started && Running(b))
                {
                    b._started = true;
                    Send(b, "Start");
                }
            }
            foreach (var c in _all.ToArray())
                if (c._started && Running(c)) Send(c, "Update");
            foreach (var r in _routines.ToArray())
            {
                if (r.owner == null) r.done = true;
                if (!r.done && _frame >= r.frame && _time + 1e-6 >= r.at) Advance(r);
            }
            _routines.RemoveAll(r => r.done);
            foreach (var r in All<Renderer>())
            {
                var p = r.transform.position;
                // Visibility is a fixed box round the world origin, tested on the object's
                // position, unlike in Unity, which tests renderer bounds against each camera.
                bool inside = r.gameObject.activeInHierarchy && Math.Abs(p.x) <= 9 && Math.Abs(p.y) <= 5;
                if (inside == r._visible) continue;
                r._visible = inside;
                foreach (var c in r.gameObject._components.ToArray()) Send(c, inside ? "OnBecameVisible" : "OnBecameInvisible");
            }
            _pressed.Clear();
            if (_pendingScene != null)
            {
                Unload(false);
                Load(_pendingScene);
            }
            while (_destroyQueue.Count > 0)
            {
                var o = _destroyQueue[0];
                _destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            _objects.RemoveAll(g => g._destroyed);
        }

        static bool Running(Component c)
        {
            return c._awoken && !c._destroyed && c.gameObject.IsLive && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
        }

        static void Unload(bool all)
        {
            foreach (var g in _objects.ToArray())
                if (g.transform._parent == null && (all || !g._keep)) DestroyNow(g);
            _objects.RemoveAll(g => g._destroyed);
        }

        static void Load(string scene)
        {
            _pendingScene = null;
            _building = true;
            try { Scenes[scene](); }
            finally { _building = false; }
            foreach (var c in _all.ToArray())
                if (!c._awoken && c.gameObject.IsLive && c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static GameObject GameObjectOf(Object o) { return o is Component c ? c.gameObject : (GameObject)o; }

        internal static void Attach(GameObject g, Component c)
        {
            c.gameObject = g;
            g._components.Add(c);
            _all.Add(c);
        }

        internal static void Wake(Component c)
        {
            c._awoken = true;
            Send(c, "Awake");
            if (c is Behaviour b && b.enabled && !c._destroyed) Send(c, "OnEnable");
        }

        internal static void Activate(GameObject g, bool on)
        {
            foreach (var c in g._components.ToArray())
            {
                if (on && !c._awoken) Wake(c);
                else if (c._awoken && c is Behaviour b && b.enabled) Send(c, on ? "OnEnable" : "OnDisable");
            }
            foreach (var t in g.transform._children.ToArray())
                if (t.gameObject._active) Activate(t.gameObject, on);
        }

        static void DestroyNow(Object o)
        {
            if (o._destroyed) return;
            if (o is GameObject g)
            {
                foreach (var t in g.transform._children.ToArray()) DestroyNow(t.gameObject);
                foreach (var c in g._components.ToArray()) Kill(c);
                g._destroyed = g.transform._destroyed = true;
                if (g.transform._parent != null) g.transform._parent._children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                Kill(c);
                c.gameObject._components.Remove(c);
            }
            else o._destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c._awoken)
            {
                if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Send(c, "OnDisable");
                Send(c, "OnDestroy");
            }
            c._destroyed = true;
            _all.Remove(c);
        }

        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map)
            {
                if (!(pair.Key is Component from) || from is Transform) continue;
                // Every instance field is copied, private and non-serialized ones too, while
                // Unity's Instantiate copies only serialized fields; references inside the copied
                // tree are remapped to their copies.
                for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(from);
                        if (v is Object o && map.TryGetValue(o, out var inside)) v = inside;
                        f.SetValue(pair.Value, v);
                    }
            }
            if (!_building && copy.activeInHierarchy) Activate(copy, true);
            return copy;
        }

        static GameObject CopyTree(GameObject from, Dictionary<Object, Object> map)
        {
            var g = new GameObject(from.name) { tag = from.tag, _active = from._active };
            map[from] = g;
            map[from.transform] = g.transform;
            g.transform.localPosition = from.transform.localPosition;
            g.transform.localEulerAngles = from.transform.localEulerAngles;
            g.transform.localScale = from.transform.localScale;
            foreach (var c in from._components)
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                Attach(g, copy);
                map[c] = copy;
            }
            foreach (var t in from.transform._children)
            {
                var child = CopyTree(t.gameObject, map).transform;
                child._parent = g.transform;
                g.transform._children.Add(child);
            }
            return g;
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return _methods[(type, name)] = m;
        }

        internal static void Send(Component c, string message)
        {
            var m = Method(c.GetType(), message);
            if (m == null) return;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogError("Exception: " + e.InnerException); }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator it, string name, bool invoke = false)
        {
            var r = new Routine { owner = owner, it = it, name = name, invoke = invoke };
            _routines.Add(r);
            Advance(r);
        }

        internal static void StopRoutines(MonoBehaviour owner, string name, bool invoke)
        {
            foreach (var r in _routines)
                if (ReferenceEquals(r.owner, owner) && r.name == name && r.invoke == invoke) r.done = true;
        }

        static void Advance(Routine r)
        {
            bool more;
            try { more = r.it.MoveNext(); }
            catch (Exception e) { Debug.LogError("Exception: " + e); more = false; }
            if (!more) { r.done = true; return; }
            r.frame = _frame + 1;
            r.at = r.it.Current is WaitForSeconds w ? _time + w.seconds : 0;
        }

        internal static IEnumerator Later(MonoBehaviour owner, string name, float time)
        {
            yield return new WaitForSeconds(time);
            Method(owner.GetType(), name).Invoke(owner, null);
        }
    }
}
