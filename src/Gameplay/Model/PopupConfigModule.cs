/*
 * Registers a default interval for each popup, one for level success and one for level failure,
 * under keys built from the popup name. It then reads the interval for a key through settings to
 * decide whether that popup is due for a given count of completed quests.
 */
using Common.Model;

namespace Gameplay
{
	/// <summary>
	/// Every how many completed quests each popup follows a level's success or failure; 0 never.
	/// </summary>
	public class PopupConfigModule : ModelModule
	{
		private static string SuccessKey(string popupName) { return "popup." + popupName + ".success.every"; }
		private static string FailureKey(string popupName) { return "popup." + popupName + ".failure.every"; }

		public override void FillModelDescription(ModelDescription descriptions)
		{
			descriptions.AddDescription(SuccessKey("didyouknow"), 4);
			descriptions.AddDescription(SuccessKey("isyourcarslow"), 0);
			descriptions.AddDescription(SuccessKey("youfailedbadly"), 0);
			descriptions.AddDescription(FailureKey("didyouknow"), 3);
			descriptions.AddDescription(FailureKey("isyourcarslow"), 2);
			descriptions.AddDescription(FailureKey("youfailedbadly"), 5);
		}

		public bool NeedsToShowPopupAfterLevelSuccess(string popupName, int completedCount)
		{
			return IsDue(SuccessKey(popupName), completedCount);
		}

		public bool NeedsToShowPopupAfterLevelFailure(string popupName, int completedCount)
		{
			return IsDue(FailureKey(popupName), completedCount);
		}

		private bool IsDue(string key, int completedCount)
		{
			int every = settings.GetInt(key);
			// A popup is due only when both numbers are positive and the count is a multiple of
			// the interval. With every = 3, counts 3, 6 and 9 qualify and 0 does not. An interval
			// of 0 turns the popup off and also keeps % from dividing by zero.
			return every > 0 && completedCount > 0 && completedCount % every == 0;
		}
	}
}
