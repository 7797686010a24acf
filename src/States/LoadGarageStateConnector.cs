/*
 * UI connector subclass that declares no members of its own.
 */
using Common.Managers.States.UI;

namespace States
{
    public class LoadGarageStateConnector : UIConnector
    {
    }
}
