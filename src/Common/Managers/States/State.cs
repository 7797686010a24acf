using UnityEngine;

namespace Common.Managers.States
{
	/// <summary>
	/// A screen or phase of the game, a component of the loaded scene. StateMachineManager starts,
	/// freezes, unfreezes, updates and finishes it.
	/// </summary>
	public abstract class State : MonoBehaviour
	{
		public virtual void StartState(StartParameter startParameter)
		{
		}

		public virtual void UpdateState()
		{
		}

		public virtual void FreezeState()
		{
		}

		public virtual void UnfreezeState()
		{
		}

		public virtual void FinishState()
		{
		}
	}
}
