/*
 * Gives each T one shared instance, built with its parameterless constructor on the first read of
 * Instance; the lock lets concurrent first reads create only one.
 */
namespace SeldaLor
{
    /// <summary>
    /// Lazily created, thread-safe single instance of T (Json : Singleton&lt;Json&gt;).
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static readonly object sync = new object();
        private static T instance;

        public static T Instance
        {
            get
            {
                lock (sync)
                {
                    if (instance == null)
                    {
                        instance = new T();
                    }
                    return instance;
                }
            }
        }
    }
}
