/*
 * Prepares the instance's Skeleton with an empty strategy list and, unlike the other schemes
 * shown, never calls the base preparation.
 */
using UnityEngine;
using Maps.Elements;
using Common.Utils;
using Cars.Skeletons;

namespace Maps.Schemes
{
	public class CarScheme : Scheme
	{
		protected override void PrepareGameModeInstance (GameObject instance)
		{
			Skeleton		skeleton = instance.GetComponent<Skeleton>();

			skeleton.Prepare(new PrepareStrategy[]
			{
			});
		}
	}
}
