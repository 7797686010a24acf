/*
 * Carries the player's animal to the tutorial success state.
 */
using UnityEngine;
using Common.Managers;
using Common.Managers.States;
using Maps;
using Gameplay;
using Animals;

namespace States
{
	public class TutorialSuccessStateStartParameter : StartParameter
	{
		public Animal playerAnimal;
	}
}
