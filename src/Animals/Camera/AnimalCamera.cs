using Animals;
using Animals.Camera;
using GameUI;
using System;
using UnityEngine;

namespace Animals.Camera
{
	/// <summary>
	/// Drives the game camera from the animal: a fixed preview shot first, then speed-based framing
	/// blended with the player's drag rotation, plus shake effects.
	/// </summary>
	[RequireComponent(typeof(Rigidbody))]
	public class AnimalCamera : AnimalMonoBehaviour
	{
		[HideInInspector]
		private SimpleRepeatButton assignedRotateAnimalButton;
		/// <summary>
		/// The setter forwards the button to manualParams once it exists; Start copies it across
		/// for a button assigned before Start ran.
		/// </summary>
		public SimpleRepeatButton rotateAnimalButton
		{
			get
			{
				return this.assignedRotateAnimalButton;
			}
			set
			{
				this.assignedRotateAnimalButton = value;
				if (this.manualParams != null)
				{
					this.manualParams.rotateAnimalButton = this.assignedRotateAnimalButton;
				}
			}
		}

		protected override void Start()
		{
			base.Start();
			this.cameraController = MonoBehaviourSingleton<CameraController>.get;
			this.manualParams = new ManualParamsEffect(this.skeletonConfig.manualParams);
			this.manualParams.rotateAnimalButton = this.rotateAnimalButton;
			this.speedFactorParams = new SpeedFactoredParamsCameraEffect(this.skeletonConfig.speedFactoredParams);
			this.speedShakeEffect = new SpeedShakeEffect(this.skeletonConfig.speedShake);
			this.hitShakeEffect = new HitShakeEffect();
			// The preview ends cameraPreviewDuration seconds after Start; until then FixedUpdate
			// pins the camera and no effect runs.
			this.stopFirstPhaseTime = Time.time + this.skeletonConfig.cameraPreviewDuration;
		}
		/// <summary>
		/// Ignored while the component is disabled, so impacts then cause no shake.
		/// </summary>
		public void HitShakeEffect(float hitForce)
		{
			if (base.enabled)
			{
				this.hitShakeEffect.SetHitEnergy(hitForce);
			}
		}

		public bool previewPhaseOn
		{
			get
			{
				return Time.time < this.stopFirstPhaseTime;
			}
		}

		private void FixedUpdate()
		{
			if (this.previewPhaseOn)
			{
				this.SetCameraAtStartingPositionAndRotation();
			}
			else
			{
				// Order matters: the speed and manual effects must run before
				// PrepareDestPositionAndRotation, which reads their xyRotation, distance and
				// override factor.
				this.speedFactorParams.Apply(this.cameraController, this.animal);
				this.manualParams.Apply(this.cameraController, this.animal);
				this.speedShakeEffect.Apply(this.cameraController, this.animal);
				this.hitShakeEffect.Apply(this.cameraController, this.animal);
				this.PrepareDestPositionAndRotation();
				this.SmoothMoveCamera();
			}
		}

		private void SetCameraAtStartingPositionAndRotation()
		{
			// Offsets are in the animal's local space, so the preview shot turns with the animal.
			Vector3 position = base.animal.transform.position + base.animal.transform.TransformVector(this.skeletonConfig.startingPositionOffset);
			Vector3 a = base.animal.transform.position + base.animal.transform.TransformVector(this.skeletonConfig.startingPositionLookAtOffset);
			Quaternion rotation = Quaternion.LookRotation(a - position);
			this.cameraController.transform.position = position;
			this.cameraController.transform.rotation = rotation;
		}

		private void PrepareDestPositionAndRotation()
		{
			// The manual rotation is added on top of the speed-based angle, faded in by
			// easedOverrideFactor; at 0 only the speed-based rotation is used.
			Vector2 vector = new Vector2(this.speedFactorParams.xyRotation.x + Mathf.LerpAngle(0f, this.manualParams.xyRotation.x, this.manualParams.easedOverrideFactor), this.speedFactorParams.xyRotation.y + Mathf.LerpAngle(0f, this.manualParams.xyRotation.y, this.manualParams.easedOverrideFactor));
			float num = this.speedFactorParams.distance * Mathf.Lerp(1f, this.manualParams.distanceMultiplier, this.manualParams.easedOverrideFactor);
			// Right and forward are flattened to the horizontal plane so the animal's pitch and
			// roll do not tilt the orbit.
			Vector3 lhs = base.animal.transform.right;
			lhs.y = 0f;
			lhs.Normalize();
			Vector3 vector2 = base.animal.transform.forward;
			vector2.y = 0f;
			vector2.Normalize();
			// Starts directly behind the animal at the blended distance, then pitches around the
			// flat right axis and yaws around world up.
			Vector3 vector3 = -vector2 * num;
			Quaternion lhs2 = Quaternion.AngleAxis(vector.x, lhs);
			Quaternion rhs = Quaternion.AngleAxis(vector.y, Vector3.up);
			vector3 = rhs * lhs2 * vector3;
			Vector3 b = Quaternion.Euler(0f, base.animal.transform.eulerAngles.y, 0f) * this.speedFactorParams.lookAtOffset;
			Vector3 vector4 = base.animal.transform.position + b;
			RaycastHit raycastHit;
			// If geometry lies between the animal and the wanted spot, the camera stops at the hit
			// point so it is not placed behind a wall.
			if (Physics.Raycast(base.animal.transform.position, vector3.normalized, out raycastHit, vector3.magnitude, this.skeletonConfig.cameraRaycastLayerMask.value, QueryTriggerInteraction.Ignore))
			{
				this.destPosition = raycastHit.point;
			}
			else
			{
				this.destPosition = base.animal.transform.position + vector3;
			}
			// Aims from the camera's current position, not destPosition, so the view keeps
			// tracking the look-at point while the camera is still moving.
			this.destRotation = Quaternion.LookRotation(vector4 - this.cameraController.transform.position);
		}

		private void SmoothMoveCamera()
		{
			float d;
			// For 2 seconds after the preview the fixed preview speed is used, giving a steady
			// move out of the opening shot.
			if (Time.time < this.stopFirstPhaseTime + 2f)
			{
				d = this.skeletonConfig.cameraPreviewSpeed;
			}
			else
			{
				d = Mathf.Lerp(this.skeletonConfig.cameraSpeedFactored, this.skeletonConfig.cameraSpeedManual, this.manualParams.easedOverrideFactor);
			}
			// Each step covers fixedDeltaTime * d of the remaining gap; with d = 5 and 0.02 s
			// steps that is 10% per step.
			this.cameraController.transform.position = Vector3.Lerp(this.cameraController.transform.position, this.destPosition, Time.fixedDeltaTime * d);
			this.cameraController.transform.rotation = Quaternion.Lerp(this.cameraController.transform.rotation, this.destRotation, Time.fixedDeltaTime * d);
		}

		private CameraController cameraController;
		private ManualParamsEffect manualParams;
		private SpeedFactoredParamsCameraEffect speedFactorParams;
		private SpeedShakeEffect speedShakeEffect;
		private HitShakeEffect hitShakeEffect;
		private float stopFirstPhaseTime;
		private Vector3 destPosition;
		private Quaternion destRotation;
	}
}
