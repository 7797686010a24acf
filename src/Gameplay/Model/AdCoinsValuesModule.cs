using Common.Model;

namespace Gameplay
{
	/// <summary>
	/// The coins paid for a rewarded ad, and for an interstitial shown in its place.
	/// </summary>
	public class AdCoinsValuesModule : ModelModule
	{
		private const string REWARDED_KEY = "coins.rewardedad";
		private const string FAKE_REWARDED_KEY = "coins.fakerewardedad";

		public override void FillModelDescription(ModelDescription descriptions)
		{
			descriptions.AddDescription(REWARDED_KEY, 100);
			descriptions.AddDescription(FAKE_REWARDED_KEY, 40);
		}

		public int GetRewardedAdCoinsValue()
		{
			return settings.GetInt(REWARDED_KEY);
		}

		public int GetFakeRewardedAdCoinsValue()
		{
			return settings.GetInt(FAKE_REWARDED_KEY);
		}
	}
}
