namespace Common.Managers.States
{
	/// <summary>
	/// Base of the parameters handed to a state when it starts.
	/// </summary>
	public class StartParameter
	{
	}
}
