using System.Collections.Generic;

namespace Common.Waterfall
{
	/// <summary>
	/// Registry of the enabled ad steps. Steps are kept sorted by order, lowest first, so each
	/// placement type tries its steps in the downloaded order.
	/// </summary>
	public class AdWaterfall : Singleton<AdWaterfall>
	{
		private List<AdWaterfallStepInfo> steps = new List<AdWaterfallStepInfo>();

		public void ClearSteps()
		{
			steps.Clear();
		}

		/// <summary>
		/// A step with the same order as one already registered goes after it.
		/// </summary>
		public void RegisterStep(AdWaterfallStepInfo step)
		{
			int index = steps.Count;
			while (index > 0 && steps[index - 1].order > step.order)
			{
				index--;
			}
			steps.Insert(index, step);
		}
	}
}
