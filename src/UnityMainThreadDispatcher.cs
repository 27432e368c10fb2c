using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs coroutines queued from any thread (the socket thread above all) on the main thread: each
/// Update starts everything queued so far.
/// </summary>
public class UnityMainThreadDispatcher : MonoBehaviour
{
    protected static UnityMainThreadDispatcher instance;
    protected readonly Queue<IEnumerator> queue = new Queue<IEnumerator>();

    /// <summary>
    /// The scene's dispatcher (the latest one awoken). With none in the scene one is created, which
    /// has to happen on the main thread.
    /// </summary>
    public static UnityMainThreadDispatcher Instance()
    {
        if (instance == null)
        {
            GameObject holder = new GameObject("UnityMainThreadDispatcher");
            DontDestroyOnLoad(holder);
            instance = holder.AddComponent<UnityMainThreadDispatcher>();
        }
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    public void Enqueue(IEnumerator action)
    {
        lock (queue)
        {
            queue.Enqueue(action);
        }
    }

    void Update()
    {
        IEnumerator[] actions;
        lock (queue)
        {
            actions = queue.ToArray();
            queue.Clear();
        }
        foreach (IEnumerator action in actions)
        {
            StartCoroutine(action);
        }
    }
}
