using System;
using UnityEngine;
using Cars.Damages;

namespace Cars
{
    /// <summary>
    /// Settings shared by every car of one skeleton, loaded by name through Car.skeletonConfig.
    /// </summary>
    [Serializable]
    public class CarCommonConfig
    {
        [Header("Lights")]
        public Color frontColorStatic = Color.white;
        public Color backColorStatic = new Color(0.5f, 0f, 0f);
        public Color backColorBrakes = Color.red;
        public float alarmDuration = 5f;
        public float alarmColorChangeSpeed = 4f;
        public float colorChangeSpeed = 5f;
        public float flaresColorFactor = 0.5f;

        /// <summary>
        /// Sorted by ascending threshold.
        /// </summary>
        [Header("Damages")]
        public CarDamages.DamageEffectConfig[] effectsConfigs = new CarDamages.DamageEffectConfig[0];
        /// <summary>
        /// Maps damage 0 to 1 to how damaged the car looks, 0 to 1.
        /// </summary>
        public AnimationCurve damageVisualFactor = AnimationCurve.Linear(0, 0, 1, 1);

        /// <summary>
        /// Maps speed to a steering multiplier; the default steers fully at any speed.
        /// </summary>
        [Header("Input")]
        public AnimationCurve steerMultiplierPerSpeed = AnimationCurve.Linear(0, 1, 1, 1);
    }
}
