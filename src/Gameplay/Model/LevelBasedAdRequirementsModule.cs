using System;
using Common.Model;

namespace Gameplay
{
	/// <summary>
	/// For each ad context, the levels (completed quests) between which its interstitial is shown.
	/// Contexts not listed here never show one.
	/// </summary>
	public class LevelBasedAdRequirementsModule : ModelModule
	{
		private static readonly string[] CONTEXTS = { "success", "failure" };

		private static string FromKey(string context) { return "ads." + context + ".fromlevel"; }
		private static string ToKey(string context) { return "ads." + context + ".tolevel"; }

		public override void FillModelDescription(ModelDescription descriptions)
		{
			foreach (string context in CONTEXTS)
			{
				descriptions.AddDescription(FromKey(context), 3);
				descriptions.AddDescription(ToKey(context), int.MaxValue);
			}
		}

		/// <summary>
		/// True when the levels fromLevel to toLevel meet the context's range.
		/// </summary>
		public bool HasToShowAdForContext(string context, int fromLevel, int toLevel)
		{
			if (Array.IndexOf(CONTEXTS, context) < 0)
			{
				return false;
			}
			return fromLevel <= settings.GetInt(ToKey(context)) && toLevel >= settings.GetInt(FromKey(context));
		}
	}
}
