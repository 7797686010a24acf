/*
 * Keeps in-memory counts of player events: see-other-games clicks and rewarded ads shown, which
 * only this class can increment, and a public tally of bought items by id.
 */
using System.Collections.Generic;

namespace Common.Managers
{
	/// <summary>
	/// Counts the player's events for the game's statistics.
	/// </summary>
	public class StatsManager : Manager
	{
		public int seeOtherGamesClicks { get; private set; }
		public int rewardedAdsShown { get; private set; }
		public Dictionary<string, int> itemsBought = new Dictionary<string, int>();

		public void SeeOtherGamesClicked()
		{
			seeOtherGamesClicks++;
		}

		public void RewardedAdShown()
		{
			rewardedAdsShown++;
		}

		public void ItemBought(string id, int count)
		{
			int bought;
			// TryGetValue leaves 0 for an unseen id, so buying "x" twice with counts 2 and 3
			// leaves 5.
			itemsBought.TryGetValue(id, out bought);
			itemsBought[id] = bought + count;
		}
	}
}
