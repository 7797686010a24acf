/*
 * Keeps tilting the speed-shake rotation toward small random targets while the animal is fast, and
 * returns it to identity when the animal is slow, starting a new lerp only after the previous one
 * has ended.
 */
using System;
using UnityEngine;

namespace Animals.Camera
{
	[Serializable]
	public class SpeedShakeEffectConfig
	{
		public float minSpeedToApplyShakes = 15f;
		public float maxSpeedToApplyShakes = 80f;
	}
	public class SpeedShakeEffect : ICameraEffect
	{
		public SpeedShakeEffect(SpeedShakeEffectConfig config)
		{
			this.config = config;
		}

		public void Apply(CameraController controller, Animal animal)
		{
			float shakeSpeed = animal.velocityMagnitude * 3.6f;
			if (shakeSpeed > this.config.minSpeedToApplyShakes)
			{
				if (controller.speedShakeRotationEffect.HasEnded())
				{
					// With the defaults, a scaled speed of 47.5 gives t = 0.5, so the target moves
					// 0.0005 of the way toward a random rotation.
					float t = (shakeSpeed - this.config.minSpeedToApplyShakes) / (this.config.maxSpeedToApplyShakes - this.config.minSpeedToApplyShakes);
					Quaternion randomedShake = Quaternion.Lerp(Quaternion.identity, UnityEngine.Random.rotationUniform, t * MAX_SHAKE_FACTOR);
					controller.speedShakeRotationEffect.StartLerpFromLastTargetTo(randomedShake);
				}
			}
			else if (controller.speedShakeRotationEffect.HasEnded())
			{
				controller.speedShakeRotationEffect.StartLerpFromLastTargetTo(Quaternion.identity);
			}
		}
		private const float MAX_SHAKE_FACTOR = 0.001f;
		private SpeedShakeEffectConfig config;
	}
}
