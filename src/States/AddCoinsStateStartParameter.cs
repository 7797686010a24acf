/*
 * A StartParameter subclass that adds one boolean flag, noCoinsHeader.
 */
using UnityEngine;
using Common.Managers.States;
using GameUI;

namespace States
{
	public class AddCoinsStateStartParameter : StartParameter
	{
		public bool noCoinsHeader;
	}
}
