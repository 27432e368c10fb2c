/*
 * Builds a table by instantiating row prefabs under this object, optionally giving the rows
 * alternating background colours.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProTableView : MonoBehaviour {

    public GameObject prefabRow;
    public bool stripLines;
    protected bool stripStatus;
    public Color stripColor01 = Color.clear;
    public Color stripColor02 = Color.clear;

    public void AddRow(params string[] values)
    {
        GameObject obj = Instantiate(prefabRow);
        // false keeps the prefab's local layout rather than its world position.
        obj.transform.SetParent(transform, false);

        ProRowView view = obj.GetComponent<ProRowView>();
        view.Init(values);

        if (stripLines)
        {
            Image img = obj.GetComponent<Image>();
            if (img != null)
            {
                if (stripStatus)
                {
                    img.color = stripColor02;
                }
                else
                {
                    img.color = stripColor01;
                }
                // Flips only for rows that have an Image. Clear does not reset it, so striping
                // continues after a clear from the colour of the last row.
                stripStatus = !stripStatus;
            }
        }
    }

    public void Clear()
    {
        Hlp.Scene.ClearChilds(gameObject);
    }

}
