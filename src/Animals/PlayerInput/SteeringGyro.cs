/*
 * Steers by device tilt and returns the accelerometer x value; Show and Hide do nothing because
 * there is no on-screen control.
 */
using System;
using UnityEngine;

namespace Animals.PlayerInput
{
    [Serializable]
    public class SteeringGyro : ISteeringMechanism
    {
        public void Show()
        {

        }

        public void Hide()
        {

        }

        public float CalculateSteeringFactor()
        {
            return Input.acceleration.x;
        }
    }
}
