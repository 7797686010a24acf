/*
 * Orbits a camera around a pivot: dragging the configured button turns the yaw from horizontal
 * touch movement. After release the yaw first eases to rest for a steady period, then blends
 * toward a constant auto-spin in the last drag's direction. Update must run every frame. It
 * measures real elapsed time, takes the pressed or unpressed path, then rebuilds the target pose
 * and moves the camera toward it.
 */
using System;
using Common.Managers.States;
using GameUI;
using UnityEngine;

namespace States {
	public class GarageCamera {
		[System.Serializable]
		public class GarageCameraConfig {
			[HideInInspector]public Transform pivot;
			[HideInInspector]public SimpleRepeatButton dragButton;
			[HideInInspector]public CameraController cameraController;
			public float xAngle;
			public float startYAngle;
			public float distance;
			public float cameraAutoAngleSpeed;
			public float cameraAutoSmoothSpeed;
			public float cameraManualAngleSpeed;
			public float cameraManualSmoothSpeed;
			public float steadyAfterTouchDuration;
			public float steadyAfterTouchSmoothDuration;
			public Vector3 lookAtOffset;
		}

		private GarageCameraConfig config;

		// Camera
		private float currentYAngle;
		private float yAngleVelocity;
		private float lastPressedTime;
		/// <summary>
		/// Starts at -1, so before any drag the auto-spin after release turns the negative way.
		/// </summary>
		private float lastPressedVelocitySign = -1;

		// Button
		private float lastTime;
		/// <summary>
		/// A change from false to true calls StartPress, so the first drag frame measures from the
		/// fresh touch.
		/// </summary>
		private bool wasLastPressed;
		private Vector3 lastTouchPos;
		private float lastPressedVelocity;
		private Vector3 lastTouchScreenPos;

		// temp variables
		private Vector3 destPosition;
		private Quaternion destRotation;

		public GarageCamera(GarageCameraConfig config) {
			this.config = config;
			currentYAngle = config.startYAngle;
			yAngleVelocity = 0f;
			lastTime = Time.realtimeSinceStartup;

			Reset();

			// Primes yAngleVelocity with a one-second step, then snaps the camera straight onto
			// the target pose.
			UpdateUnpressed(1);
			PrepareDestPositionAndRotation();
			config.cameraController.transform.position = destPosition;
			config.cameraController.transform.rotation = destRotation;
			MonoBehaviourSingleton<CameraController>.get.camera.fieldOfView = 70;
		}

		public void Update() {
			// Uses real time, so the camera keeps moving when Time.timeScale is zero.
			float deltaTime = Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;

			if(config.dragButton.pressed) {
				if(!wasLastPressed) {
					StartPress();
				}
				UpdatePressed(deltaTime);
			} else {
				UpdateUnpressed(deltaTime);
				currentYAngle += yAngleVelocity * deltaTime;
			}
			wasLastPressed = config.dragButton.pressed;

			PrepareDestPositionAndRotation();
			SmoothMoveCamera(deltaTime, wasLastPressed ? config.cameraManualSmoothSpeed : config.cameraAutoSmoothSpeed);
		}
		
		private void StartPress() {
			lastTouchPos = GetTouchScreenPos();
		}

		private void UpdatePressed(float deltaTime) {
			yAngleVelocity = 0;

			var screenTouchPos = GetTouchScreenPos();
			Vector3 deltaPos = screenTouchPos - lastTouchPos;

			// Pixels are turned into inches by dpi; for example, 160 px at 320 dpi with speed 90
			// adds 45 degrees.
			currentYAngle += deltaPos.x / Screen.dpi * config.cameraManualAngleSpeed;
			lastTouchPos = screenTouchPos;

			lastPressedTime = Time.realtimeSinceStartup;
			lastPressedVelocity = deltaPos.x;
			// The auto-spin after release turns the way of the last drag; Mathf.Sign(0) returns 1.
			lastPressedVelocitySign = Mathf.Sign(lastPressedVelocity);
		}

		private Vector3 GetTouchScreenPos() {
			foreach(Touch touch in Input.touches) {
				// Ended or cancelled touches are skipped; if no live touch matches the button's
				// finger, the cached position is returned and the drag delta is zero.
				if (touch.phase != TouchPhase.Canceled && touch.phase != TouchPhase.Ended && touch.fingerId == config.dragButton.fingerId) {
					lastTouchScreenPos = touch.position;
					break;
				}
			}

			return lastTouchScreenPos;
		}

		private void UpdateUnpressed(float deltaTime) {
			float endTime = lastPressedTime + config.steadyAfterTouchDuration;
			if(Time.realtimeSinceStartup < endTime) {
				// Inside the steady window the velocity loses min(1, 2*dt) of itself each frame,
				// for example 20% at dt = 0.1.
				yAngleVelocity += -yAngleVelocity * Mathf.Min(1, deltaTime * 2);
			} else {
				lastPressedVelocity += -lastPressedVelocity * Mathf.Min(1, deltaTime * 2);

				float time = Time.realtimeSinceStartup - endTime;
				// k ramps from 0 to 1 over the smooth duration; 1 s past the window with a 2 s
				// duration gives k = 0.5, halfway to the auto speed.
				float k = Mathf.Min(time, config.steadyAfterTouchSmoothDuration) / config.steadyAfterTouchSmoothDuration;
				yAngleVelocity = Mathf.Lerp(lastPressedVelocity, lastPressedVelocitySign * config.cameraAutoAngleSpeed, k);
			}
		}

		public void Reset() {
		}

		private void PrepareDestPositionAndRotation() {
			Vector2 angle = new Vector2(config.xAngle, currentYAngle);
			// Starts behind the pivot at the configured distance, tilts by xAngle around the
			// pivot's right axis, then yaws around world up.
			Vector3 localDir = -config.pivot.forward * config.distance;

			Quaternion localXRotation = Quaternion.AngleAxis(angle.x, config.pivot.right);
			Quaternion localYRotation = Quaternion.AngleAxis(angle.y, Vector3.up);

			localDir = localYRotation * localXRotation * localDir;
			
			Vector3 lookAtPoint = config.pivot.position + config.lookAtOffset;

			destPosition = config.pivot.position + localDir;
			destRotation = Quaternion.LookRotation(lookAtPoint - config.cameraController.transform.position);
		}

		private void SmoothMoveCamera(float deltaTime, float cameraSpeed) {
			// Lerp clamps its factor at 1, so each frame covers deltaTime*speed of the gap, for
			// example 16% at dt 0.016 and speed 10.
			config.cameraController.transform.position = Vector3.Lerp(config.cameraController.transform.position, destPosition, deltaTime * cameraSpeed);
			
			Quaternion currentRotation = config.cameraController.transform.rotation;
			float yAngle = Mathf.LerpAngle(currentRotation.eulerAngles.y, destRotation.eulerAngles.y, deltaTime * cameraSpeed);
			config.cameraController.transform.rotation = Quaternion.Euler(currentRotation.eulerAngles.x, yAngle, currentRotation.eulerAngles.z);
            config.cameraController.transform.rotation = destRotation;
        }
	}
}
