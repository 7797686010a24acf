using Common.Managers;
using Common.Model;

namespace Gameplay
{
	/// <summary>
	/// The game's remote settings. Each module describes its keys and defaults; no settings server
	/// exists here, so the defaults are taken as the downloaded model and each module is told so.
	/// </summary>
	public class ModelManager : Manager
	{
		public GlobalBannerModule globalBanner = new GlobalBannerModule();
		public LevelBasedAdRequirementsModule levelBasedAdRequirements = new LevelBasedAdRequirementsModule();
		public AdCoinsValuesModule adCoinsValues = new AdCoinsValuesModule();
		public LevelBasedRateUsModule levelBasedRateUs = new LevelBasedRateUsModule();
		public PopupConfigModule popupConfig = new PopupConfigModule();
		public AdWaterfallOrdersModule adWaterfallOrders = new AdWaterfallOrdersModule();

		public override void Init()
		{
			ModelModule[] modules = { globalBanner, levelBasedAdRequirements, adCoinsValues, levelBasedRateUs, popupConfig, adWaterfallOrders };

			ModelDescription description = new ModelDescription();
			foreach (ModelModule module in modules)
			{
				module.FillModelDescription(description);
			}

			ModelSettings settings = new ModelSettings(description.defaults);
			foreach (ModelModule module in modules)
			{
				module.settings = settings;
				module.OnModelDownloaded();
			}
		}
	}
}
