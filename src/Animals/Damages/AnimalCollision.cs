/*
 * Reacts to each physics collision of the animal. The impulse always feeds the camera hit shake; a
 * hit controller found on Car or Destroyable layers receives either a dash hit or a normal hit;
 * and a hurt sound is chosen from the relative speed.
 */
using Animals;
using Animals.Camera;
using Gameplay.Audio;
using Gameplay.Collisions;
using UnityEngine;

namespace Animals.Damages
{
	public class AnimalCollision : AnimalMonoBehaviour
	{
		private void OnCollisionEnter(Collision collision)
		{
			HitController hitController = this.FindHitController(collision);
			float impulse = collision.impulse.magnitude;
			base.animal.animalCamera.HitShakeEffect(impulse);
			// A collision ends the dash even when nothing hittable was struck.
			if (base.animal.isDashing)
			{
				base.animal.isDashing = false;
				if (hitController != null)
				{
					hitController.TriggerDashHit(collision);
				}
			}
			else if (hitController != null)
			{
				hitController.TriggerHit(collision);
			}
			float relativeSpeed = collision.relativeVelocity.magnitude;
			// Sound bands: above 20 plays a hard hurt sound, above 6 plays a light one, and 6 or
			// less plays nothing.
			if (relativeSpeed > 20f)
			{
				base.animal.PlaySound(GameSound.ANIMAL_HURTED_HARD);
			}
			else if (relativeSpeed > 6f)
			{
				base.animal.PlaySound(GameSound.ANIMAL_HURTED_LIGHT);
			}
		}

		private HitController FindHitController(Collision collision)
		{
			LayerMask layerMask = LayerMask.GetMask(new string[]
			{
				"Car",
				"Destroyable"
			});
			if (collision.gameObject.IsInLayerMask(layerMask))
			{
				// The controller is searched from the hit collider upward through its parents.
				return collision.transform.GetComponentInParent<HitController>();
			}
			return null;
		}
	}
}
