/*
 * Sets Unity's time scale and scales the fixed physics step with it; for example, 0.5 gives a
 * fixedDeltaTime of 0.01.
 */
using UnityEngine;

namespace Common.Utils
{
    public static class TimeScaleHelper
    {
        static float currentScale = 1;

        public static float value
        {
            get
            {
                return currentScale;
            }

            set
            {
                currentScale = value;
                Time.timeScale = currentScale;
                Time.fixedDeltaTime = currentScale * 0.02f;
            }
        }
    }
}
