using Animals.Skeletons;
using UnityEngine;

namespace GameUI
{
	/// <summary>
	/// Developer panel for trying upgrades on the player's animal during play; it starts hidden and
	/// is given the animal's skeleton when a level starts.
	/// </summary>
	public class TestUpgradesAreaController : MonoBehaviour
	{
		[HideInInspector]
		public AnimalSkeleton animalSkeleton;
	}
}
