// Stand-in for the Unity engine core: objects, game objects, components, transforms, the
// MonoBehaviour message loop and coroutines. StandIn.Frames.Tick plays the engine's frame.
// Not the engine: no renderer, no physics solver; only what the plug-in calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<Object> live = new List<Object>();
        internal bool destroyed;
        string _name;
        public virtual string name { get => _name; set => _name = value; }

        public Object() { live.Add(this); }

        public static implicit operator bool(Object o) => !IsNull(o);
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal Object CloneRaw()
        {
            var c = (Object)MemberwiseClone();
            live.Add(c);
            return c;
        }

        /// <summary>Deferred to the end of the frame, as in the engine.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Frames.pendingDestroy.Add(obj);
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);
        /// <summary>
        /// Unlike Unity, which by default keeps the original's local position and rotation under
        /// the new parent, this stub passes the original's world position and rotation on, so the
        /// clone lands where the original stands whatever the parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var src = original is Component c ? c.gameObject : original as GameObject;
            return Instantiate(original, src.transform.position, src.transform.rotation, parent);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            var copy = GameObject.CloneTree(src, map);
            copy.name = src.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Unity clones through serialization, copying only serialized fields and also
            // repointing references held in arrays and lists. This stub copies every field by
            // MemberwiseClone and repoints only fields typed as an Object, so a List or array in
            // the copy is the very same collection the original holds.
            foreach (var pair in map) GameObject.Remap(pair.Value, map);
            copy.AwakeTree();
            return original is Component ? (T)map[original] : (T)(Object)copy;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => live.OfType<T>().Where(InScene).ToArray();
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var found = live.Where(o => !o.destroyed && type.IsInstanceOfType(o)).ToArray();
            var arr = Array.CreateInstance(type, found.Length);
            Array.Copy(found, arr, found.Length);
            return (Object[])arr;
        }

        internal static bool InScene(Object o)
        {
            if (o.destroyed) return false;
            if (o is GameObject g) return !g.isAsset && g.activeInHierarchy;
            if (o is Component c) return c.gameObject != null && !c.gameObject.isAsset && c.gameObject.activeInHierarchy;
            return true;
        }
    }

    public class ScriptableObject : Object { }

    public sealed class GameObject : Object
    {
        internal bool isAsset;
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unity sends OnEnable and OnDisable when the active state changes; this stub sends
        /// neither, and on true it only wakes components not yet awoken.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) AwakeTree();
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (!isAsset && activeInHierarchy) Messages.Awake(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            Tree().Where(g => g == this || g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null && !c.Equals(null)) return c;
            }
            return default;
        }
        public bool CompareTag(string t) => tag == t;

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var g in child.gameObject.Tree()) yield return g;
        }

        internal void AwakeTree()
        {
            if (isAsset || !activeInHierarchy) return;
            foreach (var g in Tree().ToArray())
                if (g.activeInHierarchy)
                    foreach (var c in g.components.ToArray()) Messages.Awake(c);
        }

        internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelf = src.activeSelf };
            map[src] = g;
            live.Remove(g.transform);
            g.components.Clear();
            foreach (var c in src.components.Where(c => !c.destroyed))
            {
                var copy = (Component)c.CloneRaw();
                copy.Reset();
                g.components.Add(copy);
                copy.gameObject = g;
                map[c] = copy;
            }
            g.transform = (Transform)map[src.transform];
            foreach (var child in src.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        /// <summary>Points a copied component's references into the original tree at their copies.</summary>
        internal static void Remap(Object copy, Dictionary<Object, Object> map)
        {
            if (!(copy is Component) || copy is Transform) return;
            for (var t = copy.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(copy) is Object v && map.TryGetValue(v, out var to))
                        f.SetValue(copy, to);
        }

        internal void DestroyNow()
        {
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (var c in components.ToArray()) c.DestroyNow();
            transform.parent?.children.Remove(transform);
            destroyed = true;
            live.Remove(this);
        }

        public static GameObject Find(string name) => FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => FindObjectsOfType<GameObject>().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        internal bool awoken, started;

        internal virtual void Reset() { awoken = false; started = false; }
        internal virtual void DestroyNow()
        {
            if (awoken) Messages.Send(this, "OnDestroy");
            gameObject?.components.Remove(this);
            destroyed = true;
            live.Remove(this);
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Unity sends OnEnable or OnDisable when enabled changes; here it is a plain field, which
        /// the frame loop reads to skip Start and Update.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            Frames.coroutines.Add(co);
            co.Step();
            return co;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        float waitUntil;
        AsyncOperation waitFor;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal void Step()
        {
            // Unity also stops a coroutine when its game object is deactivated; this stub stops it
            // only once the owner is destroyed or null.
            if (!owner) { done = true; return; }
            if (Time.time < waitUntil || (waitFor != null && !waitFor.isDone)) return;
            waitFor = null;
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                if (!top.MoveNext()) { stack.Pop(); continue; }
                switch (top.Current)
                {
                    case IEnumerator nested: stack.Push(nested); continue;
                    case WaitForSeconds w: waitUntil = Time.time + w.seconds; return;
                    case AsyncOperation op: waitFor = op; return;
                    // Unity makes a yielded Coroutine wait until that coroutine finishes; this
                    // stub treats it, like any other value, as a wait of one frame.
                    default: return;
                }
            }
            done = true;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; internal set; }
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal override void Reset() { children = new List<Transform>(); parent = null; }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => children.Count;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void SetParent(Transform newParent) => SetParent(newParent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var pos = position;
            var rot = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
        }

        public Transform GetChild(int index) => children[index];
        [Obsolete("use childCount")]
        public int GetChildCount() => children.Count;

        /// <summary>Finds a child by name, or by a path of names joined with '/'.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 1f / 60f;
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Frames.Write("Info   : Unity Log", message);
        public static void LogWarning(object message) => Frames.Write("Warning: Unity Log", message);
        public static void LogError(object message) => Frames.Write("Error  : Unity Log", message);
        public static void LogException(Exception e) => Frames.Write("Error  : Unity Log", e);
    }

    /// <summary>Sends the engine's messages (Awake, Start, Update, OnDestroy, OnTriggerEnter2D) by name, as the engine does.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Find(Type type, string message, Type[] parameters)
        {
            if (cache.TryGetValue((type, message), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
            return cache[(type, message)] = m;
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            var m = Find(c.GetType(), message, args.Select(a => a.GetType()).ToArray());
            if (m == null) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Awake(Component c)
        {
            if (c.awoken || c is Transform) return;
            c.awoken = true;
            Send(c, "Awake");
        }
    }
}
