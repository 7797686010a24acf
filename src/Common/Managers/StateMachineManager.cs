using System.Collections.Generic;
using Common.Managers.States;

namespace Common.Managers
{
	/// <summary>
	/// A stack of states; the top one is current and is updated every frame.
	/// </summary>
	public class StateMachineManager : Manager
	{
		private List<State> stack = new List<State>();

		public State currentState
		{
			get { return stack.Count > 0 ? stack[stack.Count - 1] : null; }
		}

		public bool IsCurrentStateA<T>() where T : State
		{
			return currentState is T;
		}

		/// <summary>
		/// Finishes every state on the stack, top first, and starts T alone.
		/// </summary>
		public void SetState<T>(StartParameter startParameter = null) where T : State
		{
			while (stack.Count > 0)
			{
				State top = currentState;
				stack.RemoveAt(stack.Count - 1);
				top.FinishState();
			}
			StartOnTop<T>(startParameter);
		}

		/// <summary>
		/// Freezes the current state and starts T on top of it.
		/// </summary>
		public void PushState<T>(StartParameter startParameter = null) where T : State
		{
			if (currentState != null)
			{
				currentState.FreezeState();
			}
			StartOnTop<T>(startParameter);
		}

		/// <summary>
		/// Finishes the current state and unfreezes the one below it.
		/// </summary>
		public void PopState()
		{
			State top = currentState;
			if (top == null)
			{
				return;
			}
			stack.RemoveAt(stack.Count - 1);
			top.FinishState();
			if (currentState != null)
			{
				currentState.UnfreezeState();
			}
		}

		private void StartOnTop<T>(StartParameter startParameter) where T : State
		{
			T state = FindObjectOfType<T>();
			stack.Add(state);
			state.StartState(startParameter);
		}

		private void Update()
		{
			if (currentState != null)
			{
				currentState.UpdateState();
			}
		}
	}
}
