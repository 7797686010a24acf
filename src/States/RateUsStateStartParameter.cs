using Common.Managers.States;

namespace States
{
	public class RateUsStateStartParameter : StartParameter
	{
		/// <summary>
		/// Called when the player leaves the rate prompt, or the feedback form it leads to.
		/// </summary>
		public delegate void OnDone();

		public OnDone onDone;
	}
}
