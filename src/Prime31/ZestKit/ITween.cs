using System;

namespace Prime31.ZestKit
{
    /// <summary>
    /// A tween of a T value; each setter returns the tween for chaining.
    /// </summary>
    public interface ITween<T> : ITweenControl where T : struct
    {
        ITween<T> setEaseType(EaseType easeType);

        /// <summary>
        /// Runs once when the whole tween, loops included, has finished.
        /// </summary>
        ITween<T> setCompletionHandler(Action<ITween<T>> completionHandler);

        /// <summary>
        /// Runs at the end of every pass that another pass follows, before the delay between loops.
        /// </summary>
        ITween<T> setLoopCompletionHandler(Action<ITween<T>> loopCompleteHandler);

        /// <summary>
        /// RestartFromBeginning plays the tween once and then loops more times; PingPong goes there
        /// and back loops times, so it ends where it started. delayBetweenLoops is in seconds.
        /// Negative loops run until stopped.
        /// </summary>
        ITween<T> setLoops(LoopType loopType, int loops = 1, float delayBetweenLoops = 0f);

        /// <summary>
        /// Starts from this value instead of the target's value at start().
        /// </summary>
        ITween<T> setFrom(T from);

        ITween<T> setContext(object context);
    }
}
