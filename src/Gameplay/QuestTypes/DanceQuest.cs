namespace Gameplay.QuestTypes
{
	/// <summary>
	/// Dance at a number of target places, as the quest stats' dancesMade counts them.
	/// </summary>
	public class DanceQuest : Quest
	{
		public const int ID = 3;

		public readonly int dances;

		public DanceQuest(int dances, float reward) : base(reward)
		{
			this.dances = dances;
		}

		public override int Id
		{
			get { return ID; }
		}

		public override string QuestDescription
		{
			get { return "DANCE AT " + dances + (dances == 1 ? " TARGET PLACE" : " TARGET PLACES"); }
		}
	}
}
