using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

namespace Common.Managers
{
	/// <summary>
	/// Gives the game the online games service through social.
	/// </summary>
	public class SocialPlatformManager : Manager
	{
		/// <summary>
		/// The online games service as the game sees it, over the engine's Social API.
		/// </summary>
		public class SocialPlatform
		{
			public bool isLoggedIn
			{
				get { return Social.localUser.authenticated; }
			}

			/// <summary>
			/// Opens the service's rankings screen on the ranking with this id, over all time.
			/// </summary>
			public void ShowRanking(string rankingId)
			{
				GameCenterPlatform.ShowLeaderboardUI(rankingId, TimeScope.AllTime);
			}

			/// <summary>
			/// Reports the achievement as complete; the callback hears whether the service took it.
			/// </summary>
			public void ReportAchievement(string achievementId, Action<bool> callback)
			{
				Social.ReportProgress(achievementId, 100.0, callback);
			}
		}

		public SocialPlatform social { get; private set; }

		public override void Init()
		{
			social = new SocialPlatform();
		}
	}
}
