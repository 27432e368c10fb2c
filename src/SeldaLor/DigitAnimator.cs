using UnityEngine;
using UnityEngine.UI;

namespace SeldaLor
{
    /// <summary>
    /// Number label that counts to each new value over a short time. The first value is shown at
    /// once, so a label filled while its window is hidden is right when it opens.
    /// </summary>
    public class DigitAnimator : MonoBehaviour
    {
        public float duration = 0.6f;

        protected Text label;
        protected bool hasValue;
        protected int fromValue;
        protected int toValue;
        protected float elapsed;

        public void SetValue(int value)
        {
            if (!hasValue)
            {
                hasValue = true;
                fromValue = toValue = value;
                elapsed = duration;
                Show(value);
                return;
            }
            fromValue = Shown();
            toValue = value;
            elapsed = 0f;
        }

        public int GetValue()
        {
            return toValue;
        }

        void Update()
        {
            if (!hasValue || elapsed >= duration)
            {
                return;
            }
            elapsed += Time.deltaTime;
            Show(Shown());
        }

        protected int Shown()
        {
            if (elapsed >= duration)
            {
                return toValue;
            }
            return Mathf.RoundToInt(fromValue + (toValue - fromValue) * (elapsed / duration));
        }

        protected void Show(int value)
        {
            if (label == null)
            {
                label = GetComponent<Text>();
                if (label == null)
                {
                    label = gameObject.AddComponent<Text>();
                }
            }
            label.text = value.ToString();
        }
    }
}
