/*
 * Carries the player's animal, a rankingPlay flag and a loss description into the failure state.
 */
using Animals;
using Common.Managers;
using Common.Managers.States;
using Common.Utils;
using Gameplay;

namespace States
{
    public class FailureStateStartParameter : StartParameter
    {
        public Animal playerAnimal;
        public bool rankingPlay;
        public string loseDescription;
    }
}
