/*
 * Maps each achievement kind to a string identifier. AchievementIdForType always returns the
 * Android identifier, whatever the platform. The iOS variant starts from the same Android string
 * and passes it through RemoveChar with '-'. New enum members need a case in the switch, or they
 * fall back to the first-level identifier.
 */
using UnityEngine;

namespace Gameplay
{
	public static class AchievementsIdentifiers
	{
		public enum AchievementType
		{
			FINISHED_FIRST_LEVEL,
			FINISHED_THIRD_LEVELS,
			FINISHED_HALF_LEVELS,
			FINISHED_ALL_LEVELS,
			DESTROYED_PLAYER_CAR,
			LAST_SECOND_SUCCESS,
			UPGRADED_CAR_MAX,
			DESTROYED_FIVE_NPCS_CARS,
		}

		public static string AchievementIdForType (AchievementType type)
		{
			return AndroidAchievementIdForType (type);
		}

		public static string AndroidAchievementIdForType (AchievementType type)
		{
			switch (type)
			{
			case AchievementType.FINISHED_FIRST_LEVEL:
				return "ACHIEVEMENT_ID_FINISHED_FIRST_LEVEL";
			case AchievementType.FINISHED_THIRD_LEVELS:
				return "ACHIEVEMENT_ID_FINISHED_THIRD_LEVELS";
			case AchievementType.FINISHED_HALF_LEVELS:
				return "ACHIEVEMENT_ID_FINISHED_HALF_LEVELS";
			case AchievementType.FINISHED_ALL_LEVELS:
				return "ACHIEVEMENT_ID_FINISHED_ALL_LEVELS";
			case AchievementType.DESTROYED_PLAYER_CAR:
				return "ACHIEVEMENT_ID_DESTROYED_PLAYER_CAR";
			case AchievementType.LAST_SECOND_SUCCESS:
				return "ACHIEVEMENT_ID_LAST_SECOND_SUCCESS";
			case AchievementType.UPGRADED_CAR_MAX:
				return "ACHIEVEMENT_ID_UPGRADED_CAR_MAX";
			case AchievementType.DESTROYED_FIVE_NPCS_CARS:
				return "ACHIEVEMENT_ID_DESTROYED_FIVE_NPCS_CARS";
			}
			// Reached only for values without a case, such as an integer cast to AchievementType.
			// Those quietly map to the first-level achievement.
			return "ACHIEVEMENT_ID_FINISHED_FIRST_LEVEL";
		}


		/// <summary>
		/// Depends on the Android mapping, so any change there also changes the iOS identifiers.
		/// </summary>
		public static string iOSAchievementIdForType (AchievementType type)
		{
			return AchievementsIdentifiers.AndroidAchievementIdForType (type).RemoveChar ('-');
		}
	}
}
