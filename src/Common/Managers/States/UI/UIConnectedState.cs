namespace Common.Managers.States.UI
{
	/// <summary>
	/// A state with a view: the connector is shown when the state starts and hidden when it finishes.
	/// </summary>
	public abstract class UIConnectedState<T> : State where T : UIConnector
	{
		public T connector;

		public override void StartState(StartParameter startParameter)
		{
			base.StartState(startParameter);
			connector.gameObject.SetActive(true);
		}

		public override void FinishState()
		{
			base.FinishState();
			connector.gameObject.SetActive(false);
		}
	}
}
