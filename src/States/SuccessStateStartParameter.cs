using Animals;
using Common.Managers.States;

namespace States
{
	/// <summary>
	/// Start data for the success screen.
	/// </summary>
	public class SuccessStateStartParameter : StartParameter
	{
		public Animal playerAnimal;
		public bool rankingPlay;
	}
}
