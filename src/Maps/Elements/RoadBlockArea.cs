/*
 * Counts non-player colliders inside this trigger and keeps the animator's "opened" flag true
 * while at least one remains; player-car colliders never change the count in either direction.
 */
using UnityEngine;

namespace Maps.Elements
{
	public class RoadBlockArea : MonoBehaviour
	{
		public Animator	animator;

		private int	collidersInside = 0;

		private void OnTriggerEnter (Collider collider)
		{
			if (collider.gameObject.layer == LayerMask.NameToLayer("Player Car"))
				return ;
			collidersInside++;
			UpdateAnimation();
		}

		private void OnTriggerExit (Collider collider)
		{
			if (collider.gameObject.layer == LayerMask.NameToLayer("Player Car"))
				return ;
			collidersInside--;
			UpdateAnimation();
		}

		private void UpdateAnimation ()
		{
			animator.SetBool("opened", collidersInside > 0);
		}
	}
}
