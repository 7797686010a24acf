/*
 * Empty UIConnector subclass with no members of its own.
 */
using Common.Managers.States.UI;

namespace States
{
	public class LoadingStateConnector : UIConnector 
	{
	}
}
