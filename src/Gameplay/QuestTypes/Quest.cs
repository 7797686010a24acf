namespace Gameplay.QuestTypes
{
	/// <summary>
	/// A goal the player picks before a level. The reward is in coins and may hold a fraction;
	/// callers round it down.
	/// </summary>
	public abstract class Quest
	{
		private float reward;

		protected Quest(float reward)
		{
			this.reward = reward;
		}

		/// <summary>
		/// Identifies the kind of quest; the choose-quest screen picks its icon by it.
		/// </summary>
		public abstract int Id { get; }

		public abstract string QuestDescription { get; }

		public float GetReward()
		{
			return reward;
		}
	}
}
