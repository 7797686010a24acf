namespace Common.Waterfall
{
	/// <summary>
	/// The ad placements a waterfall orders its steps for.
	/// </summary>
	public enum AdWaterfallType
	{
		INTERSTITIAL,
		REWARDED,
		BANNER
	}
}
