/*
 * Hands a completion callback to the feedback state, typed as the rate-us parameter's OnDone
 * delegate.
 */
using Common.Managers;
using Common.Managers.States;
using Common.Managers.States.UI;
using Common.Utils;

namespace States
{
	public class FeedbackStateStartParameter : StartParameter
	{
		public RateUsStateStartParameter.OnDone onDone;
	}
}
