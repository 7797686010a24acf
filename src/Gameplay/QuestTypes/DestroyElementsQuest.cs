namespace Gameplay.QuestTypes
{
	/// <summary>
	/// Destroy a number of street elements of one kind.
	/// </summary>
	public class DestroyElementsQuest : Quest
	{
		/// <summary>
		/// NONE means no kind is chosen: a scheme with NONE leaves its spawner's own element.
		/// </summary>
		public enum Element
		{
			NONE,
			HYDRANT,
			TRASH_CAN,
			BENCH,
			STREET_LAMP
		}

		public const int ID = 1;

		public readonly Element element;
		public readonly int count;

		public DestroyElementsQuest(Element element, int count, float reward) : base(reward)
		{
			this.element = element;
			this.count = count;
		}

		public override int Id
		{
			get { return ID; }
		}

		/// <summary>
		/// For example "DESTROY 3 TRASH CANS".
		/// </summary>
		public override string QuestDescription
		{
			get { return "DESTROY " + count + " " + element.ToString().Replace('_', ' ') + (count == 1 ? "" : element == Element.BENCH ? "ES" : "S"); }
		}
	}
}
