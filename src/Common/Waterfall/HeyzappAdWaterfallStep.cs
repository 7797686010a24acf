namespace Common.Waterfall
{
	/// <summary>
	/// Waterfall step served by the Heyzap SDK.
	/// </summary>
	public class HeyzappAdWaterfallStep : IAdWaterfallStep
	{
		public enum Mode
		{
			DEFAULT
		}

		private Mode mode;

		public HeyzappAdWaterfallStep(Mode mode)
		{
			this.mode = mode;
		}
	}
}
