using Common.Managers;
using Common.Managers.Command;
using Common.Managers.Settings;
using Common.Managers.States;
using Common.Managers.States.UI;
using Common.Network;
using Common.Network.Network_Commands;
using Common.Utils;

namespace States
{
	/// <summary>
	/// Start data for the feedback screen. It reuses the rate-us done callback type.
	/// </summary>
	public class FeedbackStateStartParameter : StartParameter
	{
		public RateUsStateStartParameter.OnDone onDone;
	}
}
