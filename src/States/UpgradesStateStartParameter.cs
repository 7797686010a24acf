using Animals.Upgrades;
using Common.Managers.States;

namespace States
{
	public class UpgradesStateStartParameter : StartParameter
	{
		/// <summary>
		/// One config per player animal, indexed like PlayerAnimalsManager's animals.
		/// </summary>
		public UpgradesConfig[] upgrades;
	}
}
