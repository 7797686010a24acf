using Animals;
using Common.Events;
using Common.Managers;
using Common.Managers.Analytics;
using Common.Managers.Events;
using Common.Managers.States;
using Common.Menu;
using Common.Utils;
using Gameplay;

namespace States
{
    /// <summary>
    /// Start data for the failure screen.
    /// </summary>
    public class FailureStateStartParameter : StartParameter
    {
        public Animal playerAnimal;
        public bool rankingPlay;
        public string loseDescription;
    }
}
