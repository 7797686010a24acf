using UnityEngine;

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
			/// The engine's Social API opens the service's own rankings screen, which lists every
			/// ranking, the one with this id among them.
			/// </summary>
			public void ShowRanking(string rankingId)
			{
				Social.ShowLeaderboardUI();
			}
		}

		public SocialPlatform social { get; private set; }

		public override void Init()
		{
			social = new SocialPlatform();
		}
	}
}
