/*
 * Lets the player orbit the camera by dragging from the button's finger. It produces a pitch and
 * yaw offset, a distance multiplier and an eased override factor, which AnimalCamera blends over
 * the speed-based values. Apply detects press and release edges, updates the drag while the button
 * is held, and then updates the factor every step.
 */
using Common.Utils;
using GameUI;
using System;
using UnityEngine;

namespace Animals.Camera
{
	[Serializable]
	public class ManualParamsEffectConfig
	{
		public EaseType overrideFactorEaseType;
		public float xSpeed = 10f;
		public float ySpeed = 10f;
		public float minXRotation = 5f;
		public float maxXRotation = 80f;
		public float minDistanceMultiplier = 0.5f;
		public float maxDistanceMultiplier = 1f;
		public float overridenessAcceleration = 2f;
		public float overridenessDeceleration = 0.5f;
		public float minDistanceToDecelerateFactor = 5f;
	}
	/// <summary>
	/// rotateAnimalButton must be assigned before Apply runs, because Apply reads its pressed state
	/// unconditionally.
	/// </summary>
	public class ManualParamsEffect : ICameraEffect
	{
		public Vector2 xyRotation { get; private set; }
		public float distanceMultiplier { get; private set; }
		public float easedOverrideFactor { get; private set; }

		public ManualParamsEffect(ManualParamsEffectConfig config)
		{
			this.config = config;
		}

		public void Apply(CameraController controller, Animal animal)
		{
			if (!this.wasPressedLastTime && rotateAnimalButton.pressed)
			{
				DragStart();
			}
			else if (this.wasPressedLastTime && !rotateAnimalButton.pressed)
			{
				DragEnd();
			}
			this.wasPressedLastTime = this.rotateAnimalButton.pressed;
			if (this.rotateAnimalButton.pressed)
			{
				this.DragUpdate();
				this.lastRotationAnimalPosition = animal.transform.position;
			}
			this.UpdateFactor(animal);
		}

		private void DragStart()
		{
			// Scaling by the current factor means a drag that starts after the factor has partly
			// decayed begins from a reduced angle instead of the old full one.
			this.xyRotation = this.overrideFactor * this.xyRotation;
			this.lastDragPos = this.GetTouchScreenPos();
		}

		private void DragUpdate()
		{
			Vector3 touchScreenPos = this.GetTouchScreenPos();
			Vector3 dragDelta = this.lastDragPos - touchScreenPos;
			this.lastDragPos = touchScreenPos;
			// Screen drag is converted to inches and then scaled by the speeds: vertical motion
			// changes pitch (x) and horizontal motion changes yaw (y).
			Vector2 rotation = new Vector2(this.xyRotation.x + dragDelta.y / Screen.dpi * this.config.ySpeed, this.xyRotation.y + dragDelta.x / Screen.dpi * this.config.xSpeed);
			// Angles above 180 are wrapped to negative values before the pitch clamp, so 350
			// becomes -10.
			if (rotation.x > 180f)
			{
				rotation.x -= 360f;
			}
			if (rotation.y > 180f)
			{
				rotation.y -= 360f;
			}
			rotation.x = Mathf.Clamp(rotation.x, this.config.minXRotation, this.config.maxXRotation);
			this.xyRotation = rotation;
			// Pitch maps linearly to distance; with the defaults, a pitch of 42.5 gives t = 0.5
			// and a multiplier of 0.75.
			float t = (rotation.x - this.config.minXRotation) / (this.config.maxXRotation - this.config.minXRotation);
			this.distanceMultiplier = Mathf.Lerp(this.config.minDistanceMultiplier, this.config.maxDistanceMultiplier, t);
		}

		private void DragEnd()
		{
		}
		/// <summary>
		/// Returns the last known position when no active touch matches the button's finger, which
		/// gives a zero drag delta.
		/// </summary>
		private Vector3 GetTouchScreenPos()
		{
			foreach (Touch touch in Input.touches)
			{
				if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled && touch.fingerId == this.rotateAnimalButton.fingerId)
				{
					this.lastTouchScreenPos = touch.position;
					break;
				}
			}
			return this.lastTouchScreenPos;
		}

		private void UpdateFactor(Animal animal)
		{
			// While pressed, the factor snaps to 1.
			if (this.overrideFactor < 1f && this.rotateAnimalButton.pressed)
			{
				this.overrideFactor = 1f;
			}
			// After release, the factor decays only once the animal has moved more than
			// minDistanceToDecelerateFactor from where the last drag ended. With deceleration 0.5,
			// it falls 0.5 per second, so it takes 2 s to go from 1 to 0.
			if (this.overrideFactor > 0f && !this.rotateAnimalButton.pressed && Vector3.Distance(animal.transform.position, this.lastRotationAnimalPosition) > this.config.minDistanceToDecelerateFactor)
			{
				this.overrideFactor = Mathf.Max(0f, this.overrideFactor - Time.fixedDeltaTime * this.config.overridenessDeceleration);
			}
			this.easedOverrideFactor = Easing.Ease(this.config.overrideFactorEaseType, 0f, 1f, this.overrideFactor);
		}

		private ManualParamsEffectConfig config;
		[HideInInspector]
		public SimpleRepeatButton rotateAnimalButton;
		private float overrideFactor;
		private bool wasPressedLastTime;
		private Vector3 lastRotationAnimalPosition;
		private int fingerId;
		private Vector3 lastDragPos;
		private Vector3 lastTouchScreenPos;
	}
}
