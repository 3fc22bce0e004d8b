// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour) and its player loop. Not Unity: only the members this project calls,
// with Unity's meaning, and EngineHost, through which a host runs the loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;

        public string name { get; set; }
        public HideFlags hideFlags { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.m_Destroyed;
            bool bNull = (object)b == null || b.m_Destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object obj) { return obj != null; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_Destroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// This takes effect at once; Unity destroys the object at the end of the current frame, so
        /// there it still compares unequal to null until then.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
                obj.OnDestroyed();
        }

        internal virtual void OnDestroyed() { m_Destroyed = true; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        bool m_ActiveSelf = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            m_Components.Add(transform);
            foreach (var type in components)
                AddComponent(type);
        }

        public Transform transform { get; internal set; }
        public int layer { get; set; }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy { get { return m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (value == m_ActiveSelf)
                return;
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            if (wasActive != activeInHierarchy)
                EngineHost.ActiveChanged(this, value);
        }

        public Component AddComponent(Type type)
        {
            // A RectTransform takes the place of the plain Transform; UI components require one.
            if (type == typeof(RectTransform))
            {
                if (!(transform is RectTransform))
                    transform.ReplaceWith(new RectTransform());
                return transform;
            }
            if (typeof(EventSystems.UIBehaviour).IsAssignableFrom(type) || type == typeof(Canvas))
                AddComponent(typeof(RectTransform));
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            m_Components.Add(component);
            if (component is Behaviour behaviour)
                EngineHost.Added(behaviour);
            return component;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() { return m_Components.OfType<T>().FirstOrDefault(); }

        internal override void OnDestroyed()
        {
            base.OnDestroyed();
            foreach (var child in transform.m_Children.ToArray())
                child.gameObject.OnDestroyed();
            foreach (var component in m_Components.ToArray())
                component.OnDestroyed();
            transform.SetParent(null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var component = t.gameObject.GetComponent<T>();
                if (component != null)
                    return component;
            }
            return default(T);
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            results.Clear();
            CollectInChildren(transform, results);
        }

        static void CollectInChildren<T>(Transform t, List<T> results)
        {
            if (!t.gameObject.activeSelf)
                return;
            results.AddRange(t.gameObject.m_Components.OfType<T>());
            foreach (var child in t.m_Children)
                CollectInChildren(child, results);
        }

        internal override void OnDestroyed()
        {
            base.OnDestroyed();
            gameObject.m_Components.Remove(this);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> m_Children = new List<Transform>();
        Transform m_Parent;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent { get { return m_Parent; } set { SetParent(value); } }
        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index) { return m_Children[index]; }

        /// <summary>
        /// Local position, rotation and scale stay as they were; Unity's SetParent(parent) keeps
        /// the world placement by default and changes the local values instead.
        /// </summary>
        public void SetParent(Transform parent)
        {
            if (m_Parent != null)
                m_Parent.m_Children.Remove(this);
            m_Parent = parent;
            if (parent != null)
                parent.m_Children.Add(this);
        }

        internal void ReplaceWith(Transform replacement)
        {
            replacement.gameObject = gameObject;
            replacement.localPosition = localPosition;
            replacement.localRotation = localRotation;
            replacement.localScale = localScale;
            replacement.m_Parent = m_Parent;
            if (m_Parent != null)
                m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = replacement;
            foreach (var child in m_Children)
                child.m_Parent = replacement;
            replacement.m_Children.AddRange(m_Children);
            gameObject.m_Components[gameObject.m_Components.IndexOf(this)] = replacement;
            gameObject.transform = replacement;
        }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_Started;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (m_Awoken && gameObject.activeInHierarchy)
                    EngineHost.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }

        /// <summary>
        /// No OnDisable or OnDestroy message is sent here; Unity sends OnDisable to an enabled,
        /// active behaviour and OnDestroy to one that was awoken.
        /// </summary>
        internal override void OnDestroyed()
        {
            base.OnDestroyed();
            EngineHost.Removed(this);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// The coroutine starts even when the GameObject is inactive; Unity refuses to start it and
        /// logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            EngineHost.Started(coroutine);
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_Owner;
        readonly IEnumerator m_Routine;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }

        // Resumes the routine unless it waits on an unfinished operation; false once it has ended.
        internal bool Step()
        {
            // Only an unfinished AsyncOperation holds the routine back; any other yielded value,
            // including WaitForSeconds or a nested IEnumerator, resumes on the next frame, whereas
            // Unity waits for it.
            if (m_Routine.Current is AsyncOperation operation && !operation.isDone)
                return true;
            try
            {
                return m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }
    }

    /// <summary>
    /// Stand-in only; Unity has no such class. The engine's part that a host runs: the
    /// [RuntimeInitializeOnLoadMethod] methods, then one frame at a time: Start once, Update,
    /// then the coroutines. Awake, OnEnable and OnDisable run as objects are added and toggled.
    /// </summary>
    public static class EngineHost
    {
        static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

        public static void RunInitializeOnLoadMethods(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes())
                foreach (var method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)))
                        method.Invoke(null, null);
        }

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (var behaviour in s_Behaviours.ToArray())
            {
                if (behaviour.isActiveAndEnabled && !behaviour.m_Started)
                {
                    behaviour.m_Started = true;
                    Call(behaviour, "Start");
                }
            }
            // Only Start and Update are sent; FixedUpdate and LateUpdate, which Unity also calls
            // each frame, are not.
            foreach (var behaviour in s_Behaviours.ToArray())
                if (behaviour.isActiveAndEnabled && behaviour.m_Started)
                    Call(behaviour, "Update");
            // A coroutine stops here only when its owner is destroyed or the routine ends; Unity
            // also stops it when the owner's GameObject is deactivated.
            foreach (var coroutine in s_Coroutines.ToArray())
                if (!coroutine.m_Owner || !coroutine.Step())
                    s_Coroutines.Remove(coroutine);
        }

        internal static void Added(Behaviour behaviour)
        {
            s_Behaviours.Add(behaviour);
            if (behaviour.gameObject.activeInHierarchy)
                Activate(behaviour);
        }

        internal static void Removed(Behaviour behaviour) { s_Behaviours.Remove(behaviour); }

        internal static void Started(Coroutine coroutine)
        {
            // Unity runs a coroutine up to its first yield at once.
            if (coroutine.Step())
                s_Coroutines.Add(coroutine);
        }

        internal static void ActiveChanged(GameObject gameObject, bool active)
        {
            foreach (var behaviour in gameObject.m_Components.OfType<Behaviour>().ToArray())
            {
                if (active)
                    Activate(behaviour);
                else if (behaviour.enabled)
                    Call(behaviour, "OnDisable");
            }
            foreach (var child in gameObject.transform.m_Children.ToArray())
                if (child.gameObject.activeSelf)
                    ActiveChanged(child.gameObject, active);
        }

        static void Activate(Behaviour behaviour)
        {
            if (!behaviour.m_Awoken)
            {
                behaviour.m_Awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.enabled)
                Call(behaviour, "OnEnable");
        }

        // Finds a message method as the engine does: private, protected or public, on the class
        // or any base class.
        internal static void Call(Behaviour behaviour, string message)
        {
            var key = (behaviour.GetType(), message);
            if (!s_Messages.TryGetValue(key, out var method))
            {
                for (var type = key.Item1; method == null && type != null; type = type.BaseType)
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                s_Messages[key] = method;
            }
            if (method == null || behaviour.m_Destroyed)
                return;
            try
            {
                method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
