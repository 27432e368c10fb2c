using UnityEngine;
using UnityEngine.UI;

namespace Prime31.ZestKit
{
    /// <summary>
    /// Tweens of common component values. Each tween's context is the game's own behaviour on the
    /// target's GameObject (e.g. the ProOrderView whose row slides), or the component itself when
    /// there is none, so completion handlers can find the object that started them.
    /// </summary>
    public static class ZestKitExtensions
    {
        public static ITween<Vector2> ZKanchoredPositionTo(this RectTransform self, Vector2 to, float duration)
        {
            PropertyTarget<Vector2> target = new PropertyTarget<Vector2>(self, () => self.anchoredPosition, v => self.anchoredPosition = v);
            return new Tween<Vector2>(target, to, duration, LerpVector2).setContext(Owner(self));
        }

        public static ITween<Vector3> ZKlocalScaleTo(this Transform self, Vector3 to, float duration)
        {
            PropertyTarget<Vector3> target = new PropertyTarget<Vector3>(self, () => self.localScale, v => self.localScale = v);
            return new Tween<Vector3>(target, to, duration, LerpVector3).setContext(Owner(self));
        }

        public static ITween<float> ZKfillAmountTo(this Image self, float to, float duration)
        {
            PropertyTarget<float> target = new PropertyTarget<float>(self, () => self.fillAmount, v => self.fillAmount = v);
            return new Tween<float>(target, to, duration, LerpFloat).setContext(Owner(self));
        }

        // The first behaviour on the object whose class is not the engine's own.
        private static object Owner(Component self)
        {
            foreach (MonoBehaviour behaviour in self.GetComponents<MonoBehaviour>())
            {
                if (behaviour.GetType().Assembly != typeof(MonoBehaviour).Assembly)
                {
                    return behaviour;
                }
            }
            return self;
        }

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
