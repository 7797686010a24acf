using Common.Model;
using UnityEngine;

namespace Gameplay
{
	/// <summary>
	/// After which levels the player is asked to rate the game, until they have rated it.
	/// </summary>
	public class LevelBasedRateUsModule : ModelModule
	{
		private const string FIRST_LEVEL_KEY = "rateus.firstlevel";
		private const string EVERY_LEVELS_KEY = "rateus.everylevels";
		private const string RATED_KEY = "ratedAlready";

		public override void FillModelDescription(ModelDescription descriptions)
		{
			descriptions.AddDescription(FIRST_LEVEL_KEY, 3);
			descriptions.AddDescription(EVERY_LEVELS_KEY, 5);
		}

		public bool HasToShowRateReminderForLevel(int level)
		{
			int first = settings.GetInt(FIRST_LEVEL_KEY);
			int every = settings.GetInt(EVERY_LEVELS_KEY);
			return PlayerPrefs.GetInt(RATED_KEY, 0) == 0 && level >= first && every > 0 && (level - first) % every == 0;
		}

		public void RatedAlready()
		{
			PlayerPrefs.SetInt(RATED_KEY, 1);
		}
	}
}
