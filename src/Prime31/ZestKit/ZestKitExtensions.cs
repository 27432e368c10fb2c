/*
 * Builds tweens for a RectTransform's anchored position, a Transform's local scale and an Image's
 * fill amount. Each wraps its property in a PropertyTarget with the component as owner, so the
 * tween stops once the component is destroyed, and pairs it with an unclamped lerp. The returned
 * tween does nothing until start() is called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Prime31.ZestKit
{
    /// <summary>
    /// Tweens of common component values.
    /// </summary>
    public static class ZestKitExtensions
    {
        public static ITween<Vector2> ZKanchoredPositionTo(this RectTransform self, Vector2 to, float duration)
        {
            PropertyTarget<Vector2> target = new PropertyTarget<Vector2>(self, () => self.anchoredPosition, v => self.anchoredPosition = v);
            return new Tween<Vector2>(target, to, duration, LerpVector2);
        }

        public static ITween<Vector3> ZKlocalScaleTo(this Transform self, Vector3 to, float duration)
        {
            PropertyTarget<Vector3> target = new PropertyTarget<Vector3>(self, () => self.localScale, v => self.localScale = v);
            return new Tween<Vector3>(target, to, duration, LerpVector3);
        }

        public static ITween<float> ZKfillAmountTo(this Image self, float to, float duration)
        {
            PropertyTarget<float> target = new PropertyTarget<float>(self, () => self.fillAmount, v => self.fillAmount = v);
            return new Tween<float>(target, to, duration, LerpFloat);
        }

        /// <summary>
        /// Unclamped, so a t below 0 or above 1, as Back eases give, extrapolates past a or b; for
        /// example a=0, b=10, t=1.1 gives 11.
        /// </summary>
        private static float LerpFloat(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        private static Vector2 LerpVector2(Vector2 a, Vector2 b, float t)
        {
            return new Vector2(LerpFloat(a.x, b.x, t), LerpFloat(a.y, b.y, t));
        }

        private static Vector3 LerpVector3(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(LerpFloat(a.x, b.x, t), LerpFloat(a.y, b.y, t), LerpFloat(a.z, b.z, t));
        }
    }
}
