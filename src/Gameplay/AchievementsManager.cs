using System;
using Animals.Upgrades;
using Common.Managers;
using Maps;
using UnityEngine;
using AchievementType = Gameplay.AchievementsIdentifiers.AchievementType;

namespace Gameplay
{
	/// <summary>
	/// Hears the game events that achievements count and reports each achievement earned to the
	/// social platform until the service accepts it, and then never again. Both are kept in
	/// PlayerPrefs, so one earned while the player was not signed in is reported again when a new
	/// session starts.
	/// </summary>
	public class AchievementsManager : Manager
	{
		private const string PREFS_KEY_PREFIX = "achievement_";
		private const int EARNED = 1;
		private const int ACCEPTED = 2;
		private const int TOP_UPGRADE_LEVEL = 3;

		public void NotifyNewSession()
		{
			foreach (AchievementType type in Enum.GetValues(typeof(AchievementType)))
			{
				if (PlayerPrefs.GetInt(PREFS_KEY_PREFIX + type) == EARNED)
					Report(type);
			}
		}

		/// <summary>
		/// levelNo is one-based. A success earns the first level, the third from level 3 on, and a
		/// last-second success with under a second of a limited time left.
		/// </summary>
		public void NotifyLevelFinished(int levelNo, bool success)
		{
			if (!success)
				return;
			Report(AchievementType.FINISHED_FIRST_LEVEL);
			if (levelNo >= 3)
				Report(AchievementType.FINISHED_THIRD_LEVELS);
			if (Manager.Get<LevelConfigManager>().levelConfig.hasLimitedTime && Manager.Get<QuestsManager>().secondsLeft < 1f)
				Report(AchievementType.LAST_SECOND_SUCCESS);
		}

		/// <summary>
		/// The animal's three upgrades all at the top level earn the maxed-out achievement.
		/// </summary>
		public void NotifyUpgradeBought(UpgradesConfig upgrades)
		{
			if (upgrades.controlability == TOP_UPGRADE_LEVEL && upgrades.dashMultiplier == TOP_UPGRADE_LEVEL && upgrades.jumpForce == TOP_UPGRADE_LEVEL)
				Report(AchievementType.UPGRADED_CAR_MAX);
		}

		private void Report(AchievementType type)
		{
			string key = PREFS_KEY_PREFIX + type;
			if (PlayerPrefs.GetInt(key) == ACCEPTED)
				return;
			PlayerPrefs.SetInt(key, EARNED);
			Manager.Get<SocialPlatformManager>().social.ReportAchievement(AchievementsIdentifiers.AchievementIdForType(type), accepted =>
			{
				if (accepted)
					PlayerPrefs.SetInt(key, ACCEPTED);
			});
		}
	}
}
