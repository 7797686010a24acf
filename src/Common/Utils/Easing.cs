using UnityEngine;

namespace Common.Utils
{
    public static class Easing
    {
        /// <summary>
        /// How far Back eases overshoot: about 10% of the distance.
        /// </summary>
        private const float BACK_OVERSHOOT = 1.70158f;

        /// <summary>
        /// The value at t of an ease from "from" (t = 0) to "to" (t = 1). With clamp, t is kept in
        /// 0..1, so the value stops at "to" once t passes 1 instead of running on.
        /// </summary>
        public static float Ease(EaseType type, float from, float to, float t, bool clamp = false)
        {
            if (clamp)
            {
                t = Mathf.Clamp01(t);
            }
            return from + (to - from) * EaseFactor(type, t);
        }

        private static float EaseFactor(EaseType type, float t)
        {
            switch (type)
            {
                case EaseType.InQuad:
                    return t * t;
                case EaseType.OutQuad:
                    return t * (2f - t);
                case EaseType.InOutQuad:
                    return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case EaseType.InCubic:
                    return t * t * t;
                case EaseType.OutCubic:
                    t -= 1f;
                    return 1f + t * t * t;
                case EaseType.InOutCubic:
                    if (t < 0.5f)
                    {
                        return 4f * t * t * t;
                    }
                    t -= 1f;
                    return 1f + 4f * t * t * t;
                case EaseType.InSine:
                    return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case EaseType.OutSine:
                    return Mathf.Sin(t * Mathf.PI / 2f);
                case EaseType.InOutSine:
                    return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
                case EaseType.InBack:
                    return t * t * ((BACK_OVERSHOOT + 1f) * t - BACK_OVERSHOOT);
                case EaseType.OutBack:
                    t -= 1f;
                    return t * t * ((BACK_OVERSHOOT + 1f) * t + BACK_OVERSHOOT) + 1f;
                case EaseType.InOutBack:
                    return t < 0.5f
                        ? Ease(EaseType.InBack, 0f, 0.5f, 2f * t)
                        : Ease(EaseType.OutBack, 0.5f, 1f, 2f * t - 1f);
                case EaseType.Linear:
                default:
                    return t;
            }
        }
    }
}
