using UnityEngine;

namespace Common.Managers
{
	/// <summary>
	/// Takes the player's written feedback. No feedback service exists here, so it goes to the log.
	/// </summary>
	public class FeedbackManager : Manager
	{
		public void SendFeedback(string feedback)
		{
			Debug.Log("Feedback: " + feedback);
		}
	}
}
