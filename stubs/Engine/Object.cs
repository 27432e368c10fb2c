// Stand-in for Unity: objects, game objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Fields the engine keeps for itself; Instantiate does not copy them.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class NoCopyAttribute : Attribute { }

    public class Object
    {
        internal string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get { return this is Component c ? c.m_GameObject?.m_Name : m_Name; }
            set { if (this is Component c) c.m_GameObject.m_Name = value; else m_Name = value; }
        }

        static bool IsNull(Object o) { return o is null || o.m_Destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && IsNull(this)); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>Destroys the object at the end of the current frame (Engine.Frame).</summary>
        public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.pendingDestroy.Add(obj); }

        /// <summary>There are no scene loads in the stand-in: every object lives until destroyed.</summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object { return Engine.Clone(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return Engine.Clone(original, parent, worldPositionStays);
        }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
    }

    public sealed class GameObject : Object
    {
        [NoCopy] internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true;
        internal bool m_Prefab;
        /// <summary>
        /// Any string is accepted as a tag in this stub. Unity throws a UnityException when a tag
        /// that is not defined in the project is set.
        /// </summary>
        public string tag = "Untagged";
        internal readonly RectTransform rect;
        public Transform transform { get { return rect; } }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            m_Name = name;
            // Every game object here gets a RectTransform. In Unity a plain game object gets a
            // Transform, and a RectTransform only when one is added.
            rect = new RectTransform();
            Attach(rect);
            Engine.gameObjects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
        }

        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_Active || m_Prefab) return false;
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            m_Active = value;
            if (value) Engine.Awaken(this);
            else Engine.Disable(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.CallAwake(mb);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t && !c.m_Destroyed) return t;
            return default(T);
        }

        public T[] GetComponents<T>() { return components.Where(c => !c.m_Destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>()
        {
            var list = new List<T>();
            Collect(list, true);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(list, false);
            return list.ToArray();
        }

        /// <summary>The components of the active objects of the tree, depth first.</summary>
        bool Collect<T>(List<T> list, bool first)
        {
            if (!activeInHierarchy) return false;
            foreach (Component c in components)
            {
                if (c is T t && !c.m_Destroyed) { list.Add(t); if (first) return true; }
            }
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.Collect(list, first) && first) return true;
            return false;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An unknown tag gives null here. Unity throws a UnityException for a tag that is not
            // defined.
            return Engine.gameObjects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

    }

    public class Component : Object
    {
        [NoCopy] internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get
            {
                if (m_Destroyed) throw new MissingReferenceException("The " + GetType().Name + " has been destroyed.");
                return m_GameObject;
            }
        }

        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub, so setting it runs no callbacks. In Unity, enabled is a
        /// property that calls OnEnable or OnDisable when it changes.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NoCopy] internal bool m_Awoken, m_Started, m_Enabled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Run();
            return co;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

    }

    /// <summary>A running coroutine: a stack of enumerators and what the top one waits for.</summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitFor;
        float waitLeft;
        internal bool done;
        readonly int frame = Time.frameCount;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        bool Waiting()
        {
            switch (waitFor)
            {
                case WaitForSeconds w: waitLeft -= Time.deltaTime; return waitLeft > 0;
                case Coroutine c: return !c.done;
                // Any other yielded value, null included, resumes the coroutine on the next
                // frame's Step. Unity resumes WaitForEndOfFrame at the end of the same frame.
                default: return false;
            }
        }

        /// <summary>Runs the coroutine until its next yield; a yielded value is waited on from the next frame.</summary>
        internal void Step()
        {
            if (done || frame == Time.frameCount) return;
            if (owner.m_Destroyed || owner.m_GameObject.m_Destroyed || !owner.m_GameObject.activeInHierarchy) { done = true; return; }
            if (!Waiting()) Run();
        }

        /// <summary>Moves the enumerators on to the next yield (at once from StartCoroutine).</summary>
        internal void Run()
        {
            waitFor = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.Report(e); done = true; return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                waitFor = top.Current;
                if (waitFor is WaitForSeconds w) waitLeft = w.seconds;
                return;
            }
            done = true;
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
