/*
 * An InputField with an added serialized event that fires when the on-screen keyboard reports done
 * without having been canceled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SubmitInputField : InputField
{

    [SerializeField]
    private KeyboardDoneEvent m_keyboardDone = new KeyboardDoneEvent();

    public KeyboardDoneEvent onKeyboardDone
    {
        get { return m_keyboardDone; }
        set { m_keyboardDone = value; }
    }

    private void Update()
    {
        // m_Keyboard is the base InputField's keyboard, and this check runs every frame while the
        // base class holds one.
        if (m_Keyboard != null)
        {
            if (m_Keyboard.done)
            {
                if (!m_Keyboard.wasCanceled)
                {
                    m_keyboardDone.Invoke();
                }
            }
        }
    }

    [System.Serializable]
    public class KeyboardDoneEvent : UnityEvent { }
}
