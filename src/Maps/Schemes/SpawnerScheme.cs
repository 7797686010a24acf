/*
 * Copies every spawn setting from this scheme onto the instance's CarSpawner and only then runs
 * the base scheme preparation, so the spawner already holds these values when the base step runs.
 */
using UnityEngine;
using Maps.Elements;
using Common.Utils;
using Cars.Skeletons;

namespace Maps.Schemes
{
	public class SpawnerScheme : Scheme
	{
		private	const	int	MAX_PREPARED_CARS = 3;

		public	VisualisationsLoader.Size	sizeToSpawn;
		public	Skeleton							skeletonToSpawn;
		public	bool									startStopped;
		public	float									startingDamages;
		/// <summary>
		/// The velocity and delay ranges both default to min 10 and max 12.
		/// </summary>
		public	MinMax								velocityMinMax = new MinMax { min = 10.0f, max = 12.0f };
		public	MinMax								delayMinMax = new MinMax { min = 10.0f, max = 12.0f };
		/// <summary>
		/// The default curve is flat at zero over time 0 to 5 and stays at zero outside that range.
		/// </summary>
		public	AnimationCurve				steeringCurve = AnimationCurve.Linear(0.0f, 0.0f, 5.0f, 0.0f);
		public	int					maxSpawns = int.MaxValue;
		public	float				brakesPower = 0.5f;

		protected override void PrepareGameModeInstance (GameObject instance)
		{
			CarSpawner			spawner = instance.GetComponent<CarSpawner>();

			spawner.velocityMinMax = velocityMinMax;
			spawner.delayMinMax = delayMinMax;
			spawner.steeringCurve = steeringCurve;
			spawner.maxSpawns = maxSpawns;
			spawner.brakesPower = brakesPower;
			spawner.startStopped = startStopped;
			spawner.startingDamages = startingDamages;
			spawner.skeletonToSpawn = skeletonToSpawn;
			spawner.size = sizeToSpawn;

			base.PrepareGameModeInstance(instance);
		}
	}
}
