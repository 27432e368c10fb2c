using System.Collections.Generic;
using UnityEngine;

namespace Prime31.ZestKit
{
    /// <summary>
    /// Ticks the running tweens once a frame. It creates itself on the first tween started, on a
    /// GameObject of its own that survives scene loads.
    /// </summary>
    public class TweenManager : MonoBehaviour
    {
        protected static TweenManager instance;
        protected List<ITweenable> tweens = new List<ITweenable>();

        public static void Add(ITweenable tween)
        {
            if (instance == null)
            {
                GameObject holder = new GameObject("ZestKit");
                DontDestroyOnLoad(holder);
                instance = holder.AddComponent<TweenManager>();
            }
            if (!instance.tweens.Contains(tween))
            {
                instance.tweens.Add(tween);
            }
        }

        void Update()
        {
            // A copy, since handlers may start or stop tweens while the list is walked.
            ITweenable[] current = tweens.ToArray();
            foreach (ITweenable tween in current)
            {
                bool done;
                try
                {
                    done = tween.tick(Time.deltaTime);
                }
                catch (System.Exception e)
                {
                    Debug.LogError(e);
                    done = true;
                }
                if (done)
                {
                    tweens.Remove(tween);
                }
            }
        }
    }
}
