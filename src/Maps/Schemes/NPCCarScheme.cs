/*
 * Gives the instance's Skeleton a visualisation prefab of the configured size, chosen at random
 * when no name is set, then prepares it as a parked car with starting damage before running the
 * base scheme preparation.
 */
using UnityEngine;
using Cars;
using Cars.Skeletons;
using Maps.Elements;
using System;

namespace Maps.Schemes
{
	public class NPCCarScheme : Scheme
	{
		public	string		visualisationPrefabName = string.Empty;
		public  float         startingDamages;
		public	VisualisationsLoader.Size	carSize;

		protected override void PrepareGameModeInstance (GameObject instance)
		{
			Skeleton			skeleton = instance.GetComponent<Skeleton>();

			if (String.IsNullOrEmpty(visualisationPrefabName))
			{
				if (skeleton == null)
				{
					Debug.LogWarning("what the fuck");
				}
				skeleton.visualisationPrefab = VisualisationsLoader.GetRandomVisualisation(carSize);
			}
			else
				skeleton.visualisationPrefab = VisualisationsLoader.GetVisualisation(visualisationPrefabName, carSize);

			skeleton.Prepare(new PrepareStrategy[]
			{
				new PrepareParkedNPCCar(),
				new PrepareDamagedCar(startingDamages)
			});

			// The base preparation runs only after the skeleton already has its visualisation and
			// strategies.
			base.PrepareGameModeInstance(instance);
		}
	}
}
