using UnityEngine;
using Common.Managers.States;
using GameUI;
using Common.Tools;
using FadeScreenController = FadeScreen.FadeScreen;

namespace States
{
	public class AddCoinsStateStartParameter : StartParameter
	{
		/// <summary>
		/// When true the add-coins title reads "NO COINS!", otherwise "GET COINS!".
		/// </summary>
		public bool noCoinsHeader;
	}
}
