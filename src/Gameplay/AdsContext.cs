using Common.Managers.States;

namespace Gameplay
{
	public static class AdsContext
	{
		/// <summary>
		/// The ad context of a screen: its type name without "State", lowercased, e.g. "success" for
		/// SuccessState.
		/// </summary>
		public static string StateToStringId(State state)
		{
			string name = state.GetType().Name;
			if (name.EndsWith("State"))
			{
				name = name.Substring(0, name.Length - "State".Length);
			}
			return name.ToLowerInvariant();
		}
	}
}
