/*
 * Tells the gameplay state whether it is resuming, the player's previous animal, and whether to
 * start at the last checkpoint.
 */
using Animals;
using Common;
using Common.Managers;
using Common.Managers.States;
using Common.Utils;
using Gameplay;
using UnityEngine;
using Random = UnityEngine.Random;

namespace States
{
    public class GameplayStateStartParameter : StartParameter
    {
        public bool resuming;
        public Animal previousPlayerAnimal;
        public bool goToLastCheckpoint;
    }
}
