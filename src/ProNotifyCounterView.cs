/*
 * Keeps a numeric badge. Every change re-renders the text, and the object stays active only while
 * the count is positive.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProNotifyCounterView : MonoBehaviour
{
    protected int counter;
    public Text textTarget;

    public void Add(int count)
    {
        counter += count;
        Render();
    }

    public void Set(int count)
    {
        counter = count;
        Render();
    }

    public void Clear()
    {
        counter = 0;
        Render();
    }

    public void Render()
    {
        textTarget.text = counter.ToString();

        // A zero or negative count, including one reached through Add with negative values, hides
        // the badge.
        if (counter > 0)
            gameObject.SetActive(true);
        else
            gameObject.SetActive(false);
    }
}
