using Common.Model;

namespace Gameplay
{
	/// <summary>
	/// Whether the banner is shown on every screen.
	/// </summary>
	public class GlobalBannerModule : ModelModule
	{
		private const string KEY = "banner.global";

		public override void FillModelDescription(ModelDescription descriptions)
		{
			descriptions.AddDescription(KEY, 1);
		}

		public bool HasToShowGlobalBanner()
		{
			return settings.GetInt(KEY) == 1;
		}
	}
}
