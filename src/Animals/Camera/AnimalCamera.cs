/*
 * Moves the shared CameraController to follow the animal each physics step. For
 * cameraPreviewDuration seconds after Start, the camera is pinned at a fixed offset from the
 * animal. After that, four effects update the controller in a fixed order, and the speed and
 * manual results are merged into a target position and rotation that the camera eases toward.
 * Start must run before FixedUpdate or HitShakeEffect, because it creates the effects. It also
 * copies the button onto the manual effect.
 */
using Animals;
using Animals.Camera;
using GameUI;
using System;
using UnityEngine;

namespace Animals.Camera
{
	[RequireComponent(typeof(Rigidbody))]
	public class AnimalCamera : AnimalMonoBehaviour
	{
		[HideInInspector]
		private SimpleRepeatButton assignedRotateAnimalButton;
		/// <summary>
		/// The setter forwards the button to the manual effect only once that effect exists; a
		/// button assigned before Start is copied over in Start instead.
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
			this.stopFirstPhaseTime = Time.time + this.skeletonConfig.cameraPreviewDuration;
		}
		/// <summary>
		/// Only stores the force here; the next FixedUpdate after the preview phase turns it into a
		/// shake.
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
				// The speed effect must run first, because PrepareDestPositionAndRotation reads
				// its xyRotation, distance and lookAtOffset from this step.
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
			Vector3 position = base.animal.transform.position + base.animal.transform.TransformVector(this.skeletonConfig.startingPositionOffset);
			Vector3 lookAtPosition = base.animal.transform.position + base.animal.transform.TransformVector(this.skeletonConfig.startingPositionLookAtOffset);
			Quaternion rotation = Quaternion.LookRotation(lookAtPosition - position);
			this.cameraController.transform.position = position;
			this.cameraController.transform.rotation = rotation;
		}

		private void PrepareDestPositionAndRotation()
		{
			// Manual pitch and yaw are added on top of the speed-based angles and scaled by the
			// eased override factor: at 0 they add nothing, at 1 they add the full dragged angle.
			Vector2 rotation = new Vector2(this.speedFactorParams.xyRotation.x + Mathf.LerpAngle(0f, this.manualParams.xyRotation.x, this.manualParams.easedOverrideFactor), this.speedFactorParams.xyRotation.y + Mathf.LerpAngle(0f, this.manualParams.xyRotation.y, this.manualParams.easedOverrideFactor));
			// With speed distance 8, manual multiplier 0.5 and factor 1, the distance becomes 4.
			float distance = this.speedFactorParams.distance * Mathf.Lerp(1f, this.manualParams.distanceMultiplier, this.manualParams.easedOverrideFactor);
			// Right and forward are flattened to the horizontal plane, so the camera orbit ignores
			// the animal's pitch and roll.
			Vector3 flatRight = base.animal.transform.right;
			flatRight.y = 0f;
			flatRight.Normalize();
			Vector3 flatForward = base.animal.transform.forward;
			flatForward.y = 0f;
			flatForward.Normalize();
			// The offset starts straight behind the animal; pitch about the flat right axis is
			// applied first, then yaw about world up.
			Vector3 offset = -flatForward * distance;
			Quaternion pitch = Quaternion.AngleAxis(rotation.x, flatRight);
			Quaternion yaw = Quaternion.AngleAxis(rotation.y, Vector3.up);
			offset = yaw * pitch * offset;
			// The look-at offset follows only the animal's yaw.
			Vector3 lookAtOffset = Quaternion.Euler(0f, base.animal.transform.eulerAngles.y, 0f) * this.speedFactorParams.lookAtOffset;
			Vector3 lookAtPoint = base.animal.transform.position + lookAtOffset;
			RaycastHit raycastHit;
			// The cast runs from the animal along the offset. If it hits, the target moves to the
			// hit point, so the camera stays on the animal's side of the blocking geometry.
			if (Physics.Raycast(base.animal.transform.position, offset.normalized, out raycastHit, offset.magnitude, this.skeletonConfig.cameraRaycastLayerMask.value, QueryTriggerInteraction.Ignore))
			{
				this.destPosition = raycastHit.point;
			}
			else
			{
				this.destPosition = base.animal.transform.position + offset;
			}
			// The rotation aims from the camera's current position, not from the target, so it
			// tracks the look-at point while the camera is still moving.
			this.destRotation = Quaternion.LookRotation(lookAtPoint - this.cameraController.transform.position);
		}

		private void SmoothMoveCamera()
		{
			float cameraSpeed;
			// For 2 seconds after the preview ends, the preview speed is still used, which smooths
			// the move out of the fixed starting pose.
			if (Time.time < this.stopFirstPhaseTime + 2f)
			{
				cameraSpeed = this.skeletonConfig.cameraPreviewSpeed;
			}
			else
			{
				cameraSpeed = Mathf.Lerp(this.skeletonConfig.cameraSpeedFactored, this.skeletonConfig.cameraSpeedManual, this.manualParams.easedOverrideFactor);
			}
			// Each step covers fixedDeltaTime * cameraSpeed of the remaining gap; with cameraSpeed = 5
			// and 0.02 s steps that is 10% per step.
			this.cameraController.transform.position = Vector3.Lerp(this.cameraController.transform.position, this.destPosition, Time.fixedDeltaTime * cameraSpeed);
			this.cameraController.transform.rotation = Quaternion.Lerp(this.cameraController.transform.rotation, this.destRotation, Time.fixedDeltaTime * cameraSpeed);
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
