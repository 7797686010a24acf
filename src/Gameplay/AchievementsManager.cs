using Animals.Upgrades;
using Common.Managers;

namespace Gameplay
{
	/// <summary>
	/// Hears the game events that achievements count. Reporting the AchievementsIdentifiers types
	/// to the social platform is still to come; for now the events are only received.
	/// </summary>
	public class AchievementsManager : Manager
	{
		public void NotifyNewSession()
		{
		}

		/// <summary>
		/// levelNo is one-based.
		/// </summary>
		public void NotifyLevelFinished(int levelNo, bool success)
		{
		}

		public void NotifyUpgradeBought(UpgradesConfig upgrades)
		{
		}
	}
}
