using UnityEngine;

namespace Gameplay.Collisions
{
	/// <summary>
	/// Sits on cars and destroyable elements; the player animal tells it when it hits them, with a
	/// dash or without. What a hit does is still to come, so both are ignored for now.
	/// </summary>
	public class HitController : MonoBehaviour
	{
		public void TriggerHit(Collision collision)
		{
		}

		public void TriggerDashHit(Collision collision)
		{
		}
	}
}
