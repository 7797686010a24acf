using UnityEngine;

namespace Common.Behaviours
{
	/// <summary>
	/// Developer mode, switched on from the tests window and kept in PlayerPrefs.
	/// </summary>
	public class DeveloperModeBehaviour : MonoBehaviourSingleton<DeveloperModeBehaviour>
	{
		private const string DEVELOPER_KEY = "developerMode";

		public bool isDeveloper
		{
			get { return PlayerPrefs.GetInt(DEVELOPER_KEY, 0) == 1; }
		}

		public void DeveloperOn()
		{
			PlayerPrefs.SetInt(DEVELOPER_KEY, 1);
		}
	}
}
