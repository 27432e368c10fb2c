/*
 * Manages screens as a navigation stack: Factory creates or reuses one instance per window id,
 * Push and Pop move along the history stack, and SetRoot replaces the stack with a single window.
 * Every move goes through Swap, which uses the dialog flag of both windows to decide whether the
 * old one closes and the new one opens, so a dialog can appear over a screen that stays visible.
 * Open and Close pick slide directions from the navigation mode. ClearCaches destroys the cached
 * windows and empties the history.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SeldaLor {
    /// <summary>
    /// Think like a stack-based navigation
    /// https://poynt.gitbooks.io/react-native-poynt/content/Core_Concepts/View_Functions/ViewStackNavigator.html
    /// </summary>
    public class WindowsManager : MonoBehaviour {
        // make boolean nice to read
        public const bool NavigationForward = true;
        public const bool NavigationBackward = false;

        // prefab array
        public GameObject[] prefabWindows;

        // states
        protected List<GameObject> cachedWindows;
        /// <summary>
        /// Parallel to cachedWindows: the entity at each index belongs to the window at the same
        /// index.
        /// </summary>
        protected List<WindowEntity> cachedWindowEntities;
        /// <summary>
        /// The top entry is the current window; the stack is created on the first Push.
        /// </summary>
        private Stack<GameObject> history;

        // Singleton
        public static WindowsManager Instance;

        private void Awake()
        {
            if (Instance != null)
            {
                Debuger.LogError("Multiple instances of WindowsManager!");
            }
            Instance = this;
        }

        /// <summary>
        /// Returns the cached instance when the id matches one already created, ignoring case;
        /// otherwise it instantiates the first prefab with that id, caches it and returns it, or
        /// returns null if none matches. Each prefab needs a WindowEntity because GetId is called
        /// on it.
        /// </summary>
        public GameObject Factory(string id)
        {
            // init cache
            if (cachedWindows == null)
            {
                cachedWindows = new List<GameObject>();
                cachedWindowEntities = new List<WindowEntity>();
            }
            // got in cache
            for (int i = 0; i < cachedWindowEntities.Count; i++)
            {
                WindowEntity entity = cachedWindowEntities[i];
                if (entity.GetId().Equals(id, System.StringComparison.OrdinalIgnoreCase))
                {
                    return cachedWindows[i];
                }
            }
            // from storage
            for (int i = 0; i < prefabWindows.Length; i++)
            {
                WindowEntity entity = GetWindowEntity(prefabWindows[i]);
                if (entity.GetId().Equals(id, System.StringComparison.OrdinalIgnoreCase))
                {
                    GameObject window = Object.Instantiate<GameObject>(prefabWindows[i]);
                    entity = GetWindowEntity(window);

                    // cache the newly created window
                    cachedWindows.Add(window);
                    cachedWindowEntities.Add(entity);

                    return window;
                }
            }
            return null;
        }

        /// <summary>
        /// Transition from current window to the next window and push next window to the history stack.
        /// </summary>
        /// <param name="window"></param>
        public void Push(GameObject window)
        {
            if (history == null)
            {
                history = new Stack<GameObject>();
            }
            // The first window has nothing to transition from, so it only opens.
            if (history.Count == 0)
            {
                history.Push(window);
                Swap(null, window, NavigationForward);
                return;
            }
            // Peek before Push, so the previous top is the window that closes.
            GameObject fromWindow = history.Peek();
            history.Push(window);
            Swap(fromWindow, window, NavigationForward);
        }

        /// <summary>
        /// Sets the window stack root to this window object, popping all the other windows off the stack.
        /// Use this method if you need to reset your history.
        /// </summary>
        /// <param name="root"></param>
        public void SetRoot(GameObject root)
        {
            // Clears the history and makes root the only entry, transitioning backward from the
            // old top; with an empty or unset history it falls back to a forward Push.
            if (history != null && history.Count > 0)
            {
                GameObject fromWindow = history.Peek();
                history.Clear();
                history.Push(root);
                Swap(fromWindow, root, NavigationBackward);
                return;
            }
            Push(root);
        }

        /// <summary>
        /// Rollback the previous scene and pop the current window off the window transition stack.
        /// </summary>
        public void Pop()
        {
            if (history == null)
                return;
            // The bottom window is never popped, so Pop on the root does nothing.
            if (history.Count <= 1)
                return;
            // A destroyed window compares equal to null in Unity; by then the top is already
            // popped, so the stack shrinks without any transition.
            GameObject fromWindow = history.Pop();
            GameObject toWindow = history.Peek();
            if (fromWindow == null || toWindow == null)
                return;
            Swap(fromWindow, toWindow, NavigationBackward);
        }

        public WindowEntity GetWindowEntity(GameObject window)
        {
            return window.GetComponent<WindowEntity>();
        }

        public WindowController GetWindowController(GameObject window)
        {
            return window.GetComponent<WindowController>();
        }

        public WindowController GetWindowController(string id)
        {
            // Goes through Factory, so it may instantiate the window as a side effect.
            var window = Factory(id);
            return GetWindowController(window);
        }

        #region Private
        /// <summary>
        /// Example: screen to dialog opens only the dialog; dialog back to screen closes only the
        /// dialog; dialog to dialog and screen to screen close one and open the other.
        /// </summary>
        private void Swap(GameObject fromWindow, GameObject toWindow, bool mode = NavigationForward)
        {
            // Close the current scene
            if (fromWindow != null)
            {
                // When the display of a normal window continues, a hide call is made to the dialog.
                if (toWindow == null || !GetWindowEntity(toWindow).IsDialog() || GetWindowEntity(fromWindow).IsDialog())
                {
                    Close(fromWindow, mode);
                }
            }
            // Display the screen
            if (toWindow != null)
            {
                // The new window is not opened when a dialog closes back onto a normal window,
                // because that window was never hidden.
                if (fromWindow == null || !GetWindowEntity(fromWindow).IsDialog() || GetWindowEntity(toWindow).IsDialog())
                {
                    Open(toWindow, mode);
                }
            }
        }

        private void Open(GameObject window, bool mode)
        {
            WindowEntity entity = GetWindowEntity(window);
            if (entity != null)
            {
                // Forward slides in from the right and backward from the left; a window without a
                // WindowEntity is just activated.
                if (mode)
                {
                    entity.StartTransition(WindowTransitionState.SlideInFromRight);
                }
                else
                {
                    entity.StartTransition(WindowTransitionState.SlideInFromLeft);
                }
            }
            else
            {
                window.SetActive(true);
            }
        }

        private void Close(GameObject window, bool mode)
        {
            WindowEntity entity = GetWindowEntity(window);
            if (entity != null)
            {
                // Forward slides out to the left and backward to the right, so the old and new
                // windows move in the same direction.
                if (mode)
                {
                    entity.StartTransition(WindowTransitionState.SlideOutToLeft);
                }
                else
                {
                    entity.StartTransition(WindowTransitionState.SlideOutToRight);
                }
            }
            else
            {
                window.SetActive(false);
            }
        }
        #endregion

        // clear all windows in prefab cache
        public void ClearCaches()
        {
            if (cachedWindows != null)
            {
                for (int i = 0; i < cachedWindows.Count; i++)
                {
                    GameObject window = cachedWindows[i];
                    // Destroy takes effect at the end of the frame; the next Factory call for any
                    // id creates a fresh instance.
                    Destroy(window);
                }
                cachedWindows.Clear();
                cachedWindowEntities.Clear();
            }
            if (history != null)
            {
                // History refers to the destroyed windows, so it is emptied too, and the next Push
                // starts a new root.
                history.Clear();
            }
        }
    }
}
