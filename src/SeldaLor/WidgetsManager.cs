/*
 * Creates widget instances from prefabs by id and keeps each one, so repeated requests for the
 * same id return the same object. Factory first searches the cache, matching ids without regard to
 * case, and only then scans the prefabs, instantiating and caching the first match. cachedWidgets
 * and cachedWidgetsEntities are parallel lists kept in step by index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SeldaLor {

    public class WidgetsManager : MonoBehaviour {
        // prefab array
        public GameObject[] prefabWidgets;

        // states
        protected List<GameObject> cachedWidgets;
        protected List<Widget> cachedWidgetsEntities;

        // Singleton
        public static WidgetsManager Instance;

        private void Awake()
        {
            if (Instance != null)
            {
                Debuger.LogError("Multiple instances of WidgetsManager!");
            }
            Instance = this;
        }

        public GameObject Factory(string id)
        {
            // init cache
            if (cachedWidgets == null)
            {
                // Both caches are built lazily on the first Factory call, so Factory works without
                // any setup in Awake.
                cachedWidgets = new List<GameObject>();
                cachedWidgetsEntities = new List<Widget>();
            }
            // got in cache
            for (int i = 0; i < cachedWidgetsEntities.Count; i++)
            {
                Widget entity = cachedWidgetsEntities[i];
                if (entity.GetId().Equals(id, System.StringComparison.OrdinalIgnoreCase))
                {
                    return cachedWidgets[i];
                }
            }
            // from storage
            for (int i = 0; i < prefabWidgets.Length; i++)
            {
                // Each prefab must carry a Widget component because GetId is called on it; the
                // first prefab whose id matches wins.
                Widget entity = GetWidget(prefabWidgets[i]);
                if (entity.GetId().Equals(id, System.StringComparison.OrdinalIgnoreCase))
                {
                    GameObject widget = Object.Instantiate<GameObject>(prefabWidgets[i]);
                    // Reads the component from the new instance, not the prefab, so the cache
                    // holds the instance's Widget.
                    entity = GetWidget(widget);

                    // cache the newly created widget
                    cachedWidgets.Add(widget);
                    cachedWidgetsEntities.Add(entity);

                    return widget;
                }
            }
            // No prefab has this id, and nothing is cached.
            return null;
        }

        public Widget GetWidget(GameObject widget)
        {
            return widget.GetComponent<Widget>();
        }
    }
}
