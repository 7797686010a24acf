/*
 * Adds a LoadMainSceneAdditively component to this object. When its onLoaded callback fires, it
 * switches the state machine to LoadingState and destroys this bootstrap object.
 */
using UnityEngine;
using Maps;
using States;
using Common.Managers;

namespace Gameplay
{
    public class StartGame : MonoBehaviour 
    {
        private void Awake()
        {
            var sceneLoader = gameObject.AddComponent<LoadMainSceneAdditively>();
            sceneLoader.onLoaded = OnMainSceneLoaded;
        }

        private void OnMainSceneLoaded()
        {
            Manager.Get<StateMachineManager>().SetState<LoadingState>(null);
            
            Destroy(gameObject);
        }
    }
}
