/*
 * Shows and hides a window and moves its children sideways during slide transitions.
 * StartTransition shows the window at once for slide-in states and hides it for any other state.
 * It then resets the stored transition to None, so Update does no sliding after that call. When a
 * stored transition is running, Update moves it one frame forward, shifts the children, and hides
 * the window once a slide-out reaches its end. WindowTransition holds the offset arithmetic for
 * each step.
 */
using UnityEngine;

namespace SeldaLor
{
    /// <summary>
    /// The attribute makes sure a WindowController sits on the same object as this component.
    /// </summary>
    [RequireComponent(typeof(WindowController))]
    public class WindowEntity : MonoBehaviour
    {
        public string title;
        public string id;
        public bool enableDialogMode;

        /// <summary>
        /// A struct stored in a field. Calling Update through the field changes the stored value in
        /// place.
        /// </summary>
        WindowTransition transition;
        RectTransform windowTransform;

        public void StartTransition(WindowTransitionState state)
        {
            if(state == WindowTransitionState.SlideInFromLeft || state == WindowTransitionState.SlideInFromRight)
            {
                ShowSelf();
            }
            else
            {
                HideSelf();
            }

            transition = new WindowTransition(WindowTransitionState.None, 0, 0);
        }

        protected void SlideWindow(float offsetX)
        {
            foreach (Transform child in transform)
            {
                RectTransform childTransform = child.GetComponent<RectTransform>();
                childTransform.offsetMin = new Vector2(offsetX, childTransform.offsetMin.y);
                childTransform.offsetMax = new Vector2(offsetX, childTransform.offsetMax.y);
            }
        }

        public string GetTitle()
        {
            return this.title;
        }

        public string GetId()
        {
            return this.id;
        }

        public virtual void OnOpen()
        {
            Debuger.Log("OnOpen: " + this.title + " (" + this.id + ")");
        }

        public virtual void OnClose()
        {
            Debuger.Log("OnClose: " + this.title + " (" + this.id + ")");
        }

        public bool IsDialog()
        {
            return this.enableDialogMode;
        }

        public void Update()
        {
            if(transition.state == WindowTransitionState.None)
            {
                return;
            }

            if(transition.state == WindowTransitionState.Finish)
            {
                return;
            }

            // The state is saved before the step, because the step overwrites it with Finish. The
            // saved value shows whether the window was sliding out.
            WindowTransitionState current = transition.state;

            transition.Update(Time.deltaTime);
            SlideWindow(transition.currentOffset);

            if(transition.state == WindowTransitionState.Finish)
            {
                if(current == WindowTransitionState.SlideOutToLeft || current == WindowTransitionState.SlideOutToRight)
                {
                    HideSelf();
                }

                // Going back to None after Finish means later frames return early until a new
                // transition is stored.
                transition.state = WindowTransitionState.None;
            }
        }

        protected void ShowSelf()
        {
            this.gameObject.SetActive(true);
            OnOpen();
        }

        protected void HideSelf()
        {
            this.gameObject.SetActive(false);
            OnClose();
        }

        public void SoundButtonClick()
        {
            Hlp.VFX.PlayButtonClickSound();
        }
    }



    /// <summary>
    /// Moves one horizontal offset from start to end at a fixed speed in units per second. It
    /// finishes when the end is reached.
    /// </summary>
    public struct WindowTransition
    {
        public WindowTransitionState state;
        public float currentOffset;
        public float startOffset;
        public float endOffset;
        public float speed;

        public WindowTransition(WindowTransitionState state, float start, float end, float speed = 1000.0f)
        {
            this.startOffset = start;
            this.currentOffset = start;
            this.endOffset = end;
            this.state = state;
            this.speed = speed;
        }

        public void Update(float time)
        {
            if(state == WindowTransitionState.None ||  state == WindowTransitionState.Finish)
                return;

            float offsetChange = time * speed;

            if(this.startOffset < this.endOffset)
            {
                this.currentOffset += offsetChange;
            }
            else
            {
                this.currentOffset -= offsetChange;
            }

            // Clamping stops the offset at the end value instead of going past it. That makes the
            // exact equality check below succeed. Example: from 0 to 800 at 1000 with 0.016 s
            // frames, the offset grows by 16 per frame and finishes after about 0.8 s. When start
            // equals end, the transition finishes on its first update.
            this.currentOffset = Mathf.Clamp(this.currentOffset, Mathf.Min(this.startOffset, this.endOffset), Mathf.Max(this.startOffset, this.endOffset));

            if(this.currentOffset == this.endOffset)
            {
                this.state = WindowTransitionState.Finish;
            }
        }
    }
}
