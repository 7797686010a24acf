using UnityEngine;
using Common.Managers;
using GameUI;

namespace Gameplay
{
	/// <summary>
	/// What the player has, kept in PlayerPrefs.
	/// </summary>
	public static class PlayerData
	{
		/// <summary>
		/// Values match the toggles of the control settings: 0 is the buttons, 1 the gyro.
		/// </summary>
		public enum SteeringMode
		{
			BUTTONS = 0,
			GYRO = 1
		}

		public static int coins
		{
			get { return PlayerPrefs.GetInt("coins", 0); }
			set
			{
				PlayerPrefs.SetInt("coins", value);
				// Each change counts the top bar's counter to the new total.
				Manager.Get<CommonUIManager>().RefreshTopBarCoins(false);
			}
		}

		public static bool finishedTutorial
		{
			get { return PlayerPrefs.GetInt("finishedTutorial", 0) == 1; }
			set { PlayerPrefs.SetInt("finishedTutorial", value ? 1 : 0); }
		}

		public static SteeringMode steeringMode
		{
			get { return (SteeringMode)PlayerPrefs.GetInt("steeringMode", (int)SteeringMode.BUTTONS); }
			set { PlayerPrefs.SetInt("steeringMode", (int)value); }
		}
	}
}
