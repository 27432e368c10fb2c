/*
 * Writes string values into a row's text columns, in order.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProRowView : MonoBehaviour {

    public Text[] columns;

    public void Init(params string[] values)
    {
        // Stops at the shorter array: with 3 values and 5 columns, the last 2 columns keep their
        // old text.
        for (int i = 0, ubound = Mathf.Min(values.Length, columns.Length); i < ubound; ++i)
        {
            columns[i].text = values[i];
        }
    }

}
