/*
 * Moves one value from a start value to toValue over duration seconds, through an ease and a
 * caller-given lerp, with optional repeats. The setters configure the tween and return it. start()
 * captures the start value, counts the passes, writes the start value and registers with
 * TweenManager, which then calls tick each frame until it returns true. Each tick either counts
 * down the delay between passes or advances elapsed and writes the eased value. At the end of a
 * pass it either finishes and calls the completion handler, or begins the next pass and flips
 * direction for ping-pong.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Prime31.ZestKit
{
    /// <summary>
    /// Moves a target's value from its start to toValue over duration seconds with an ease, with
    /// optional loops (restart or ping-pong, a delay between passes) and handlers. The TweenManager
    /// ticks it once a frame after start(); it stops by itself if the target object is destroyed.
    /// </summary>
    public class Tween<T> : ITween<T> where T : struct
    {
        protected ITweenTarget<T> target;
        protected Func<T, T, float, T> lerp;
        protected T fromValue;
        protected T toValue;
        protected bool hasFrom;
        protected float duration;
        protected EaseType easeType = EaseType.Linear;
        protected LoopType loopType = LoopType.None;
        protected int loops;
        protected float delayBetweenLoops;
        protected Action<ITween<T>> completionHandler;
        protected Action<ITween<T>> loopCompleteHandler;

        protected bool running;
        protected float elapsed;
        protected float waiting;
        /// <summary>
        /// Passes still to run after the current one; -1 means endless.
        /// </summary>
        protected int passesLeft;
        protected bool reversed;

        public object context { get; protected set; }

        /// <summary>
        /// lerp(a, b, t) must not clamp t: Back eases leave 0..1.
        /// </summary>
        public Tween(ITweenTarget<T> target, T to, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target;
            this.toValue = to;
            this.duration = duration;
            this.lerp = lerp;
        }

        public ITween<T> setEaseType(EaseType easeType)
        {
            this.easeType = easeType;
            return this;
        }

        public ITween<T> setCompletionHandler(Action<ITween<T>> completionHandler)
        {
            this.completionHandler = completionHandler;
            return this;
        }

        public ITween<T> setLoopCompletionHandler(Action<ITween<T>> loopCompleteHandler)
        {
            this.loopCompleteHandler = loopCompleteHandler;
            return this;
        }

        public ITween<T> setLoops(LoopType loopType, int loops = 1, float delayBetweenLoops = 0f)
        {
            this.loopType = loopType;
            this.loops = loops;
            this.delayBetweenLoops = delayBetweenLoops;
            return this;
        }

        public ITween<T> setFrom(T from)
        {
            fromValue = from;
            hasFrom = true;
            return this;
        }

        public ITween<T> setContext(object context)
        {
            this.context = context;
            return this;
        }

        public void start()
        {
            // Without setFrom the start value is read again at every start, so restarting a
            // finished tween begins from its end value.
            if (!hasFrom)
            {
                fromValue = target.getTweenedValue();
            }
            elapsed = 0f;
            waiting = 0f;
            reversed = false;
            if (loopType == LoopType.None)
            {
                passesLeft = 0;
            }
            else
            {
                // For example, PingPong with loops 2 gives 3, so four passes run there and back
                // twice; RestartFromBeginning with loops 2 gives 2, so three passes run.
                passesLeft = loops < 0 ? -1 : (loopType == LoopType.PingPong ? loops * 2 - 1 : loops);
            }
            running = true;
            target.setTweenedValue(fromValue);
            TweenManager.Add(this);
        }

        public bool isRunning()
        {
            return running;
        }

        public bool tick(float deltaTime)
        {
            if (!running)
            {
                return true;
            }
            object owner = target.getTargetObject();
            // Unity's == reports a destroyed object as null; the tween then ends without calling
            // the completion handler.
            if (owner is UnityEngine.Object && (UnityEngine.Object)owner == null)
            {
                running = false;
                return true;
            }
            // Once waiting drops below zero, the leftover time is discarded, not added to the next
            // pass.
            if (waiting > 0f)
            {
                waiting -= deltaTime;
                return false;
            }

            // Clamping makes the last frame of a pass land exactly on t = 1; time past the end of
            // the pass is dropped.
            elapsed = Math.Min(elapsed + deltaTime, duration);
            Apply();
            if (elapsed < duration)
            {
                return false;
            }

            if (passesLeft == 0)
            {
                running = false;
                if (completionHandler != null)
                {
                    completionHandler(this);
                }
                // A completion handler that calls start() sets running again, so false is returned
                // and the manager keeps the tween; Add skips it because it is already listed.
                return !running;
            }

            // -1 is never decremented, so endless loops never reach the finishing branch.
            if (passesLeft > 0)
            {
                passesLeft--;
            }
            elapsed = 0f;
            waiting = delayBetweenLoops;
            if (loopType == LoopType.PingPong)
            {
                reversed = !reversed;
            }
            if (loopCompleteHandler != null)
            {
                loopCompleteHandler(this);
            }
            return !running;
        }

        public void jumpToElapsedTime(float elapsedTime)
        {
            elapsed = Mathf.Clamp(elapsedTime, 0f, duration);
            Apply();
        }

        public IEnumerator waitForCompletion()
        {
            while (running)
            {
                yield return null;
            }
        }

        public object getTargetObject()
        {
            return target.getTargetObject();
        }

        // A reversed (ping-pong) pass plays the same ease from the far end back to the start.
        protected void Apply()
        {
            // Zero duration gives t = 1, so the first tick writes the end value.
            float t = duration > 0f ? elapsed / duration : 1f;
            float eased = EaseHelper.ease(easeType, t);
            target.setTweenedValue(reversed ? lerp(toValue, fromValue, eased) : lerp(fromValue, toValue, eased));
        }
    }
}
