using UnityEngine;

namespace SeldaLor
{
    /// <summary>
    /// Обработчик событий связанных с Debug
    /// </summary>
    public class Debuger
    {
        /// <summary>
        /// Public and mutable, so any caller can switch logging off at runtime.
        /// </summary>
        public static bool isDebug = true;

        /// <summary>
        /// Delegate для Debug.Log
        /// </summary>
        /// <param name="obj"></param>
        public static void Log(object obj)
        {
            // Only Log honours isDebug; LogError always writes.
            if (isDebug)
                Debug.Log(obj);
        }

        public static void LogError(object obj)
        {
            Debug.LogError(obj);
        }
    }
}
