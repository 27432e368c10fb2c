/*
 * At start, hands the Text on its own object to Hlp.Locales.AddLabel; objects without a Text are
 * skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedLabel : MonoBehaviour
{
    void Start()
    {
        Text currentLabel = GetComponent<Text>();
        if (currentLabel != null)
        {
            Hlp.Locales.AddLabel(currentLabel);
        }
    }

}
