/*
 * A clear button for an input field: it empties the text of an InputField on its parent object and
 * does nothing if there is none.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputCrosshire : MonoBehaviour
{
    public void Clear()
    {
        InputField input = transform.parent.GetComponent<InputField>();
        if (input != null)
        {
            input.text = string.Empty;
        }
    }
}
