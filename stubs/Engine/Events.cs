// Stand-in for Unity: UnityEngine.Events (UnityEvent and UnityAction).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners() { listeners.Clear(); }

        /// <summary>
        /// The copy Instantiate makes: listeners on a UnityEngine.Object method stand for the editor's
        /// persistent ones and are kept (pointed at the copy when their target is inside the copied tree);
        /// other listeners (closures) are runtime ones and are dropped, as in Unity.
        /// </summary>
        internal UnityEventBase CopyFor(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in listeners)
            {
                if (!(d.Target is Object o)) continue;
                copy.listeners.Add(map.TryGetValue(o, out object t) ? Delegate.CreateDelegate(d.GetType(), t, d.Method) : d);
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
    }
}
