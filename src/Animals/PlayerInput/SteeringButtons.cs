/*
 * Steers with left and right on-screen buttons, easing the output toward -1, 0 or 1 instead of
 * jumping straight to it. Left wins when both buttons are pressed.
 */
using System;
using System.Linq;
using UnityEngine;
using GameUI;

namespace Animals.PlayerInput
{
    [Serializable]
    public class SteeringButtons : ISteeringMechanism
    {
        public SimpleRepeatArea steeringButtonLeft;
        public SimpleRepeatArea steeringButtonRight;
        private float currentValue = 0f;
        private float targetValue = 0f;

        private float lastTargetValueChangedTime = 0f;

        public void Show()
        {
            steeringButtonLeft.gameObject.SetActive(true);
            steeringButtonRight.gameObject.SetActive(true);
        }

        public void Hide()
        {
            steeringButtonLeft.gameObject.SetActive(false);
            steeringButtonRight.gameObject.SetActive(false);
        }

        /// <summary>
        /// Returning to centre is twice as fast as turning: 1.5 versus 0.75 units per second.
        /// </summary>
        private float changeSpeed
        {
            get
            {
                if (targetValue == 0f)
                {
                    return 1.5f;
                }
                return 0.75f;
            }
        }

        public float CalculateSteeringFactor()
        {
            // Returns 0 when either button is unassigned, which the input component reads as no
            // steering.
            if (steeringButtonLeft == null || steeringButtonRight == null)
            {
                return 0f;
            }

            if(steeringButtonLeft.pressed)
            {
                targetValue = -1f;
            }
            else if (steeringButtonRight.pressed)
            {
                targetValue = 1f;
            }
            else targetValue = 0f;

            SmoothCurrentValue();						
			
			return currentValue;
		}	
		
		private float lastUpdateTime;

		void SmoothCurrentValue()
		{
			// Uses unscaled real time, so the easing keeps its pace whatever Time.timeScale is.
			float time = Time.realtimeSinceStartup;

			float delta = time - lastUpdateTime;
			// The timestamp is refreshed even when the value is already at its target, so idle
			// time is not counted in the next step.
			lastUpdateTime = time;

            if (currentValue == targetValue)
            {
                return;
            }

			if (currentValue < targetValue)
			{
				// With current 0, target 1 and 0.1 s elapsed, the result is 0.075; Min stops it
				// from passing the target.
				currentValue = Mathf.Min(currentValue + delta * changeSpeed, targetValue);
				
			}
			else
			{
				currentValue = Mathf.Max(currentValue - delta * changeSpeed, targetValue);
			}
		}
    }
}
