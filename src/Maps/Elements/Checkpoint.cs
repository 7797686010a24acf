/*
 * Handles trigger entries by looking up the state machine's current state and checking whether it
 * is a GameplayState.
 */
using Cars;
using Common.Managers;
using States;
using UnityEngine;

namespace Maps.Elements
{
    public class Checkpoint : MonoBehaviour
    {
        private void OnTriggerEnter(Collider collider)
        {
            var gameplayState = Manager.Get<StateMachineManager>().currentState as GameplayState;
            if (gameplayState != null)
            {
            }
        }
    }
}
