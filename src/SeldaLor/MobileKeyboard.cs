/*
 * Wraps the platform's on-screen keyboard. Each Open overload opens it with the given options, and
 * Update polls it every frame to raise visible, typing, done, cancel and hidden notifications.
 * Done and cancel fire at most once per opening, guarded by keyboardFinished, and typing fires
 * only while the keyboard is showing and not finished. When the keyboard hides, the reference is
 * dropped and polling stops until the next Open. Each notification updates the state and then runs
 * its action only if that action is set.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SeldaLor
{
    public class MobileKeyboard : MonoBehaviour
    {
        /// <summary>
        /// Null between openings, and Update does nothing while it is null.
        /// </summary>
        protected TouchScreenKeyboard keyboard;
        /// <summary>
        /// Detects a change of visibility: OnVisible fires on the first visible frame and
        /// OnInvisible on the first hidden one.
        /// </summary>
        protected bool keyboardVisible;
        /// <summary>
        /// Set by done or cancel, and it blocks further done, cancel and typing events for this
        /// opening.
        /// </summary>
        protected bool keyboardFinished;

        protected UnityAction<float> actionOnVisible;
        protected UnityAction actionOnInvisible;
        protected UnityAction<string> actionOnDone;
        protected UnityAction actionOnCancel;
        protected UnityAction<string> actionOnTyping;

        /// <summary>
        /// The last text seen; each frame it is compared with the keyboard's text to detect typing.
        /// </summary>
        protected string inputText;

        // Keyboard OPEN
        public void Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool isPassword, bool isAlert, string placeholder)
        {
            // On platforms without keyboard support nothing opens, and the previous keyboard
            // reference and flags stay as they were.
            if (!TouchScreenKeyboard.isSupported)
            {
                return;
            }

            // A global static setting that hides the platform's own text line above the keyboard.
            TouchScreenKeyboard.hideInput = true;

            // Seeded with the starting text, so that text is not reported as typed on the first
            // frame.
            inputText = text;
            keyboard = TouchScreenKeyboard.Open(text, keyboardType, autocorrection, multiline, isPassword, isAlert, placeholder);
            // Both flags are reset, so this opening raises its own visible, done and cancel
            // events.
            keyboardFinished = false;
            keyboardVisible = false;
        }
        /// <summary>
        /// Same steps as the first overload, except that fewer options go to
        /// TouchScreenKeyboard.Open and the rest keep Unity's defaults.
        /// </summary>
        public void Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool isPassword, bool isAlert)
        {
            if (!TouchScreenKeyboard.isSupported)
            {
                return;
            }

            TouchScreenKeyboard.hideInput = true;

            inputText = text;
            keyboard = TouchScreenKeyboard.Open(text, keyboardType, autocorrection, multiline, isPassword, isAlert);
            keyboardFinished = false;
            keyboardVisible = false;
        }

        public void Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool isPassword)
        {
            if (!TouchScreenKeyboard.isSupported)
            {
                return;
            }

            TouchScreenKeyboard.hideInput = true;

            inputText = text;
            keyboard = TouchScreenKeyboard.Open(text, keyboardType, autocorrection, multiline, isPassword);
            keyboardFinished = false;
            keyboardVisible = false;
        }
        public void Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline)
        {
            if (!TouchScreenKeyboard.isSupported)
            {
                return;
            }

            TouchScreenKeyboard.hideInput = true;

            inputText = text;
            keyboard = TouchScreenKeyboard.Open(text, keyboardType, autocorrection, multiline);
            keyboardFinished = false;
            keyboardVisible = false;
        }
        public void Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection)
        {
            if (!TouchScreenKeyboard.isSupported)
            {
                return;
            }

            TouchScreenKeyboard.hideInput = true;

            inputText = text;
            keyboard = TouchScreenKeyboard.Open(text, keyboardType, autocorrection);
            keyboardFinished = false;
            keyboardVisible = false;
        }
        public void Open(string text, TouchScreenKeyboardType keyboardType)
        {
            if (!TouchScreenKeyboard.isSupported)
            {
                return;
            }

            TouchScreenKeyboard.hideInput = true;

            inputText = text;
            keyboard = TouchScreenKeyboard.Open(text, keyboardType);
            keyboardFinished = false;
            keyboardVisible = false;
        }
        /// <summary>
        /// Opens with only the starting text; every other option keeps Unity's default.
        /// </summary>
        public void Open(string text)
        {
            if (!TouchScreenKeyboard.isSupported)
            {
                return;
            }

            TouchScreenKeyboard.hideInput = true;

            inputText = text;
            keyboard = TouchScreenKeyboard.Open(text);
            keyboardFinished = false;
            keyboardVisible = false;
        }

        private void Update()
        {
            if (keyboard == null)
            {
                return;
            }

            // Keyboard IS FINISHED
            if (!keyboardFinished)
            {
                // done is checked before wasCanceled, so if both are set in the same frame, OnDone
                // runs and OnCancel does not.
                if (keyboard.done)
                {
                    OnDone(keyboard.text);
                }
                else if (keyboard.wasCanceled)
                {
                    OnCancel();
                }
            }


            // Keyboard VISIBLE
            if (TouchScreenKeyboard.visible)
            {
                if (!keyboardVisible)
                {
                    // GetKeyboardSize returns 0, so the visible action always receives a height of
                    // 0.
                    OnVisible(GetKeyboardSize());
                }

                // Keyboard TYPING
                if (!keyboardFinished)
                {
                    // Changes made before the first visible frame are still caught later, because
                    // inputText only moves on when OnTyping runs.
                    if (!inputText.Equals(keyboard.text))
                    {
                        OnTyping(keyboard.text);
                    }
                }
            }
            else
            {
                if (keyboardVisible)
                {
                    // Keyboard INVISIBLE
                    keyboardVisible = false;
                    OnInvisible();
                }
            }
        }

        private void OnVisible(float height)
        {
            keyboardVisible = true;
            if (actionOnVisible != null)
            {
                actionOnVisible.Invoke(height);
            }
        }

        private void OnInvisible()
        {
            keyboardVisible = false;
            // Dropping the reference makes Update return early until the next Open.
            keyboard = null;
            if (actionOnInvisible != null)
            {
                actionOnInvisible.Invoke();
            }
        }

        private void OnDone(string text)
        {
            keyboardFinished = true;
            if (actionOnDone != null)
            {
                actionOnDone.Invoke(text);
            }
        }

        private void OnCancel()
        {
            keyboardFinished = true;
            if (actionOnCancel != null)
            {
                actionOnCancel.Invoke();
            }
        }

        private void OnTyping(string text)
        {
            // Updated before the action runs, so the same text is not reported again on the next
            // frame.
            inputText = text;
            if (actionOnTyping != null)
            {
                actionOnTyping.Invoke(text);
            }
        }

        public float GetKeyboardSize()
        {
            return 0;
        }
    }
}
