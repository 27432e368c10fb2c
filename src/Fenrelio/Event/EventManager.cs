/*
 * Routes named events to the listeners registered for them, keeping one list per action name. Add
 * skips a listener that is already on that action's list, and Remove and Clear do nothing for
 * unknown names. Send calls each listener's Receive in the order the listeners were added.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Fenrelio.Event
{
    public class EventManager : IEventManager
    {
        public Dictionary<string, List<IEventListener>> listeners;

        public EventManager()
        {
            listeners = new Dictionary<string, List<IEventListener>>();
        }

        public void Add(string action, IEventListener listener)
        {
            if (IsExists(action, listener))
            {
                return;
            }
            List<IEventListener> actionListeners;
            if (!listeners.TryGetValue(action, out actionListeners))
            {
                actionListeners = new List<IEventListener>();
                listeners.Add(action, actionListeners);
            }
            actionListeners.Add(listener);
        }

        public void Remove(string action, IEventListener listener)
        {
            if (!IsExists(action, listener))
            {
                return;
            }
            List<IEventListener> actionListeners = listeners[action];
            actionListeners.Remove(listener);
        }

        /// <summary>
        /// The key stays in the dictionary with an empty list, so Reset can run Clear on each key
        /// while enumerating the dictionary without changing its set of keys.
        /// </summary>
        public void Clear(string action)
        {
            if (!listeners.ContainsKey(action))
            {
                return;
            }
            List<IEventListener> actionListeners = listeners[action];
            actionListeners.Clear();
        }

        public void Reset()
        {
            foreach (KeyValuePair<string, List<IEventListener>> pair in listeners)
            {
                Clear(pair.Key);
            }
        }

        /// <summary>
        /// The list is enumerated directly, so a listener must not Add or Remove for this same
        /// action inside Receive; changing the list mid-loop makes the enumeration throw.
        /// </summary>
        public void Send(string action, JObject args)
        {
            if (!listeners.ContainsKey(action))
            {
                return;
            }
            List<IEventListener> actionListeners = listeners[action];
            foreach (IEventListener listener in actionListeners)
            {
                listener.Receive(action, args);
            }
        }

        public bool IsExists(string action, IEventListener listener)
        {
            List<IEventListener> actionListeners;
            if (!listeners.TryGetValue(action, out actionListeners))
            {
                return false;
            }
            return actionListeners.Contains(listener);
        }
    }
}
