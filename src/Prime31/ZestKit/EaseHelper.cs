namespace Prime31.ZestKit
{
    /// <summary>
    /// Ease curves over normalized time: t from 0 to 1 gives 0 at 0 and 1 at 1; Back overshoots
    /// in between.
    /// </summary>
    public static class EaseHelper
    {
        private const float BackAmount = 1.70158f;

        public static float ease(EaseType type, float t)
        {
            switch (type)
            {
                case EaseType.QuadIn: return t * t;
                case EaseType.QuadOut: return 1f - (1f - t) * (1f - t);
                case EaseType.QuadInOut: return InOut(EaseType.QuadIn, t);
                case EaseType.CubicIn: return t * t * t;
                case EaseType.CubicOut: return 1f - ease(EaseType.CubicIn, 1f - t);
                case EaseType.CubicInOut: return InOut(EaseType.CubicIn, t);
                case EaseType.BackIn: return t * t * ((BackAmount + 1f) * t - BackAmount);
                case EaseType.BackOut: return 1f - ease(EaseType.BackIn, 1f - t);
                case EaseType.BackInOut: return InOut(EaseType.BackIn, t);
                case EaseType.BounceIn: return 1f - ease(EaseType.BounceOut, 1f - t);
                case EaseType.BounceOut: return BounceOut(t);
                case EaseType.BounceInOut: return InOut(EaseType.BounceIn, t);
                default: return t;
            }
        }

        // The first half runs the "in" curve at double speed, the second half its mirror.
        private static float InOut(EaseType inType, float t)
        {
            if (t < 0.5f)
            {
                return ease(inType, t * 2f) * 0.5f;
            }
            return 1f - ease(inType, (1f - t) * 2f) * 0.5f;
        }

        // Four falling arcs of a ball that loses energy at each bounce.
        private static float BounceOut(float t)
        {
            const float k = 7.5625f;
            if (t < 1f / 2.75f)
            {
                return k * t * t;
            }
            if (t < 2f / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return k * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return k * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return k * t * t + 0.984375f;
        }
    }
}
