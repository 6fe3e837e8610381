// Stand-in for the Unity engine: objects, game objects, components and transforms. Plain: no drawing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int _nextId;
        readonly int _id = ++_nextId;
        public string name;
        internal bool _destroyed;

        public int GetInstanceID() { return _id; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a._destroyed, bn = b is null || b._destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && _destroyed); }
        public override int GetHashCode() { return _id; }

        public static void Destroy(Object obj) { if (!(obj is null)) Engine._destroyQueue.Add(obj); }
        public static void DontDestroyOnLoad(Object obj) { Engine.GameObjectOf(obj).transform.root.gameObject._keep = true; }
        /// <summary>
        /// The original is cast to GameObject, so passing a component throws InvalidCastException
        /// here; Unity instead clones that component's whole game object and returns the matching
        /// component of the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object { return (T)(Object)Engine.Clone((GameObject)(Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = Engine.Clone((GameObject)(Object)original);
            copy.transform.position = position;
            copy.transform.eulerAngles = rotation.eulerAngles;
            return (T)(Object)copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> _components = new List<Component>();
        internal bool _active = true, _keep, _prefab;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Engine._objects.Add(this);
            transform = new Transform { gameObject = this };
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        internal bool IsLive { get { return !_destroyed && !transform.root.gameObject._prefab; } }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Engine.Attach(this, c);
            if (!Engine._building && IsLive && activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            if (this.transform is T t) return t;
            foreach (var c in _components) if (c is T found) return found;
            return null;
        }

        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool was = activeInHierarchy;
            _active = value;
            if (was != activeInHierarchy && IsLive && !Engine._building) Engine.Activate(this, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool _awoken, _started;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (_awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) { Engine.StartRoutine(this, routine, null); }
        public void StartCoroutine(string methodName)
        {
            Engine.StartRoutine(this, (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null), methodName);
        }
        public void StopCoroutine(string methodName) { Engine.StopRoutines(this, methodName, false); }
        public void Invoke(string methodName, float time) { Engine.StartRoutine(this, Engine.Later(this, methodName, time), methodName, true); }
        public void CancelInvoke(string methodName) { Engine.StopRoutines(this, methodName, true); }
    }

    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        public Vector3 localPosition, localEulerAngles, localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return _parent; }
            set
            {
                // Keeps the world position and angles, as Unity's parent setter does.
                Vector3 p = position, e = eulerAngles;
                if (_parent != null) _parent._children.Remove(this);
                _parent = value;
                if (value != null) value._children.Add(this);
                position = p;
                eulerAngles = e;
            }
        }
        public Transform root { get { return _parent == null ? this : _parent.root; } }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.Turn(localPosition); }
            set { localPosition = _parent == null ? value : _parent.TurnBack(value - _parent.position); }
        }
        public Vector3 eulerAngles
        {
            // World angles here are the plain sum of the parents' angles and the local angles,
            // kept without wrapping, so they can be negative or over 360; Unity composes the
            // rotations and returns angles from 0 to 360.
            get { return _parent == null ? localEulerAngles : _parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = _parent == null ? value : value - _parent.eulerAngles; }
        }

        // Rotation by local angles in Unity's order: Z, then X, then Y; then up the parents.
        Vector3 Turn(Vector3 v)
        {
            v = Rotate(Rotate(Rotate(v, 0, 1, localEulerAngles.z), 1, 2, localEulerAngles.x), 2, 0, localEulerAngles.y);
            return _parent == null ? v : _parent.Turn(v);
        }
        Vector3 TurnBack(Vector3 v)
        {
            if (_parent != null) v = _parent.TurnBack(v);
            return Rotate(Rotate(Rotate(v, 2, 0, -localEulerAngles.y), 1, 2, -localEulerAngles.x), 0, 1, -localEulerAngles.z);
        }
        static Vector3 Rotate(Vector3 v, int a, int b, float degrees)
        {
            float r = degrees * Mathf.Deg2Rad, c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            float[] f = { v.x, v.y, v.z };
            float fa = f[a], fb = f[b];
            f[a] = fa * c - fb * s;
            f[b] = fa * s + fb * c;
            return new Vector3(f[0], f[1], f[2]);
        }

        public void Translate(Vector3 translation) { position = position + Turn(translation); }
        /// <summary>
        /// Matches only a direct child by its exact name; unlike Unity, a path with slashes finds
        /// nothing here.
        /// </summary>
        public Transform Find(string n) { return _children.Find(c => c.gameObject.name == n); }
        public Transform GetChild(int index) { return _children[index]; }
    }
}
