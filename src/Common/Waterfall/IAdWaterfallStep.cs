namespace Common.Waterfall
{
	/// <summary>
	/// One ad network a waterfall can try; registered through an AdWaterfallStepInfo.
	/// </summary>
	public interface IAdWaterfallStep
	{
	}
}
