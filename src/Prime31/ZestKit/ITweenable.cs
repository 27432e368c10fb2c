namespace Prime31.ZestKit
{
    /// <summary>
    /// Anything the TweenManager can run: started, ticked once a frame until done, stopped.
    /// </summary>
    public interface ITweenable
    {
        /// <summary>
        /// Advances by deltaTime seconds; true once finished (the manager then drops it).
        /// </summary>
        bool tick(float deltaTime);

        /// <summary>
        /// (Re)starts from the beginning and hands itself to the TweenManager.
        /// </summary>
        void start();

        /// <summary>
        /// Stops at once; with bringToCompletion the end value is set and the completion handler runs.
        /// </summary>
        void stop(bool bringToCompletion = false);

        bool isRunning();
    }
}
