/*
 * Turns a stored collision force into a single damage shake on the next Apply, then clears the
 * force.
 */
using UnityEngine;

namespace Animals.Camera
{
	public class HitShakeEffect : ICameraEffect
	{
		public void Apply(CameraController controller, Animal animal)
		{
			if (this.hitForce > animal.skeletonConfig.minHitForceToShake)
			{
                // Intensity is force / (maxHitForce × 20), with a floor of 0.0225 and a cap of 1;
                // with maxHitForce 100, a force of 400 gives 0.2.
                controller.damageShakeRotationEffect.intensity = Mathf.Clamp(Mathf.Max(0.0225f, this.hitForce / (animal.skeletonConfig.maxHitForce * 20f)), 0f, 1f);
				controller.damageShakeRotationEffect.StartShake();
			}
			this.hitForce = 0f;
		}
		public void SetHitEnergy(float hitForce)
		{
			this.hitForce = hitForce;
		}
		private float hitForce;
	}
}
