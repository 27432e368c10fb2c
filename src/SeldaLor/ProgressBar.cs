/*
 * Drives a two-image bar that either animates back and forth by itself or shows a fixed fill.
 * While enabled, Update moves the front image's fill up and down between 0 and 1. SetProgressValue
 * stops the animation and shows a fixed value. EnableProgress and DisableProgress restart or stop
 * the animation from zero.
 */
using UnityEngine;
using UnityEngine.UI;


namespace SeldaLor
{
    public class ProgressBar : MonoBehaviour
    {
        public Image imgDisabled;
        public Image imgEnabled;

        bool isEnabled;
        /// <summary>
        /// Read only in Start, so HardDisable stops the bar from animating only if it is called
        /// before Start runs.
        /// </summary>
        bool isHardDisabled;
        float progress;
        float prevProgress;

        protected void ResetProgress()
        {
            this.progress = 0;
            this.prevProgress = 0;
            this.imgEnabled.fillAmount = 0;
        }

        public void HardDisable()
        {
            this.isHardDisabled = true;
        }

        public void DisableProgress()
        {
            ResetProgress();
            this.isEnabled = false;
        }

        public void SetProgressValue(float fillAmount)
        {
            // DisableProgress sets the fill back to 0, so the fixed value has to be written after
            // this call.
            DisableProgress();

            this.imgEnabled.fillClockwise = false;
            this.imgEnabled.fillOrigin = (int) Image.OriginHorizontal.Left;
            this.imgEnabled.fillAmount = fillAmount;
        }

        public void EnableProgress()
        {
            ResetProgress();
            this.isEnabled = true;
        }

        void Start()
        {
            this.isEnabled = true == true && isHardDisabled == false;
        }

        void Update()
        {
            if(this.isEnabled)
            {
                // PingPong turns the ever-growing timer into a value that rises to 1 and falls
                // back to 0. At 0.3 per second, one sweep takes about 3.3 seconds.
                progress += Time.deltaTime*0.3f;
                float val = Mathf.PingPong(progress, 1);
                
                // While the value falls, the fill is anchored on the right. The bar fills from the
                // left and then empties from the left, so it appears to travel across.
                if(this.prevProgress > val)
                {
                    this.imgEnabled.fillClockwise = true;
                    this.imgEnabled.fillOrigin = (int) Image.OriginHorizontal.Right;
                }
                else
                {
                    this.imgEnabled.fillClockwise = false;
                    this.imgEnabled.fillOrigin = (int) Image.OriginHorizontal.Left;
                }

                this.imgEnabled.fillAmount = val;

                this.prevProgress = val;
            }

        }
    }
}
