/*
 * Maps the animal's signed forward speed to camera distance, pitch angle, field of view and
 * look-at offset. It first updates a lagged speed, then evaluates a curve to get a factor, then
 * interpolates each value between its min, zero and max settings.
 */
using System;
using UnityEngine;

namespace Animals.Camera
{
	[Serializable]
	public class SpeedFactoredParamsCameraEffectConfig
	{
		/// <summary>
		/// The default curve maps speeds from -10 to 10 into 0 to 1, so with it only the
		/// zero-to-max half of LerpThree is used.
		/// </summary>
		public AnimationCurve speedToAngleDistanceFactor = AnimationCurve.EaseInOut(-10f, 0f, 10f, 1f);
		public float lateCatchUpSpeed = 25f;
		public float distanceMin = 8f;
		public float distanceZero = 7f;
		public float distanceMax = 9f;
		public float angleMin = 20f;
		public float angleZero = 40f;
		public float angleMax = 60f;
		public float fovMin = 60f;
		public float fovZero = 60f;
		public float fovMax = 70f;
		public Vector3 lookAtOffsetMin = new Vector3(0f, 1f, 0f);
		public Vector3 lookAtOffsetZero = new Vector3(0f, 1f, 2f);
		public Vector3 lookAtOffsetMax = new Vector3(0f, 1f, 4f);
	}
	public class SpeedFactoredParamsCameraEffect : ICameraEffect
	{
		public Vector2 xyRotation { get; private set; }
		public float distance { get; private set; }
		public Vector3 lookAtOffset { get; private set; }

		public SpeedFactoredParamsCameraEffect(SpeedFactoredParamsCameraEffectConfig config)
		{
			this.config = config;
		}

		public void Apply(CameraController controller, Animal animal)
		{
			this.UpdateCurrentLateCameraSpeed(animal);
			float speedFactor = this.config.speedToAngleDistanceFactor.Evaluate(this.lateCameraSpeed);
			this.PrepareDistanceAndAngle(controller, animal, speedFactor);
			controller.camera.fieldOfView = this.LerpThree(this.config.fovMin, this.config.fovZero, this.config.fovMax, speedFactor);
		}

		private void UpdateCurrentLateCameraSpeed(Animal animal)
		{
			// Speed is negative when the velocity points backward relative to the animal's forward
			// axis.
			float direction = (animal.transform.InverseTransformDirection(animal.body.velocity.normalized).z <= 0f) ? -1 : 1;
			float signedSpeed = animal.velocityMagnitude * direction;
			// Rises in speed are taken at once; drops are approached by fixedDeltaTime ×
			// lateCatchUpSpeed per step, which is 0.5 of the gap at 0.02 s and 25.
			if (Mathf.Abs(animal.velocityMagnitude) > Mathf.Abs(this.lateCameraSpeed))
			{
				this.lateCameraSpeed = signedSpeed;
			}
			else
			{
				this.lateCameraSpeed = Mathf.Lerp(this.lateCameraSpeed, signedSpeed, Time.fixedDeltaTime * this.config.lateCatchUpSpeed);
			}
		}
		private void PrepareDistanceAndAngle(CameraController controller, Animal animal, float speedFactor)
		{
			this.distance = this.LerpThree(this.config.distanceMin, this.config.distanceZero, this.config.distanceMax, speedFactor);
			float angle = this.LerpThree(this.config.angleMin, this.config.angleZero, this.config.angleMax, speedFactor);
			// Yaw is always 0 here; only pitch depends on speed.
			this.xyRotation = new Vector2(angle, 0f);
			this.lookAtOffset = this.LerpThree(this.config.lookAtOffsetMin, this.config.lookAtOffsetZero, this.config.lookAtOffsetMax, speedFactor);
		}

		/// <summary>
		/// Factors from -1 to 0 blend from zero toward min, and factors from 0 to 1 blend from zero
		/// toward max; factor 0.5 gives distance 8 and angle 50 with the defaults.
		/// </summary>
		private float LerpThree(float min, float zero, float max, float factor)
		{
			if (factor < 0f)
			{
				return Mathf.Lerp(zero, min, -factor);
			}
			return Mathf.Lerp(zero, max, factor);
		}
		private Vector3 LerpThree(Vector3 min, Vector3 zero, Vector3 max, float factor)
		{
			if (factor < 0f)
			{
				return Vector3.Lerp(zero, min, -factor);
			}
			return Vector3.Lerp(zero, max, factor);
		}

		private SpeedFactoredParamsCameraEffectConfig config;
		private float lateCameraSpeed;
	}
}
