namespace Gameplay.QuestTypes
{
	/// <summary>
	/// The first level's quest, played until the tutorial is finished.
	/// </summary>
	public class TutorialQuest : Quest
	{
		public const int ID = 0;

		public TutorialQuest(float reward) : base(reward)
		{
		}

		public override int Id
		{
			get { return ID; }
		}

		public override string QuestDescription
		{
			get { return "FINISH THE TUTORIAL"; }
		}
	}
}
