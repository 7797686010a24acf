namespace Gameplay.QuestTypes
{
	/// <summary>
	/// Cover a distance in one jump, as the quest stats' jumpedMeters counts it.
	/// </summary>
	public class JumpQuest : Quest
	{
		public const int ID = 2;

		public readonly float meters;

		public JumpQuest(float meters, float reward) : base(reward)
		{
			this.meters = meters;
		}

		public override int Id
		{
			get { return ID; }
		}

		public override string QuestDescription
		{
			get { return "JUMP " + meters + " METERS"; }
		}
	}
}
