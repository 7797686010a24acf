/*
 * Adds nothing to the base scheme's preparation of the instance.
 */
using UnityEngine;
using Cars.Skeletons;

namespace Maps.Schemes
{
	public class PlayerCarScheme : Scheme
	{
		protected override void PrepareGameModeInstance (GameObject instance)
		{
			base.PrepareGameModeInstance(instance);
		}
	}
}
