/*
 * Holds per-car tuning values, serialized for the inspector: top speed, alarm and light flags,
 * steering limit, starting damage and power multipliers.
 */
using System;

namespace Cars
{
    [Serializable]
    public class CarInstanceConfig
    {
        [UnityEngine.Header("Base")]
        public float maxSpeed; //  m/s

        [UnityEngine.Header("Lights")]
        public bool hasAlarm = false;
        public bool hasDrivingLights;

        [UnityEngine.Header("Input")]
        public float maxSteerAngle = 35.0f;

        /// <summary>
        /// The light alarm and the AI input both compare whole-car damage against this level, so
        /// raising it delays both.
        /// </summary>
        public float startingDamages = 0.0f;

        [UnityEngine.Header("Damages")]
        public float lifeMultiplier = 1.0f;

        public float baseMotorPower = 1.0f;
        public float baseBrakesPower = 1.0f;
    }
}
