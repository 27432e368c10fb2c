namespace Prime31.ZestKit
{
    /// <summary>
    /// Anything the TweenManager can run: started, then ticked once a frame until done.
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

        bool isRunning();
    }
}
