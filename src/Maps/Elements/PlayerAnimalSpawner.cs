/*
 * Moves the player animal created by the manager to this spawner's position, rotation and scale,
 * parents it here, and returns the Animal found beneath it.
 */
using Animals;
using Common.Managers;
using UnityEngine;

namespace Maps.Elements
{
  public abstract class PlayerAnimalSpawner : MonoBehaviour
  {
    public Animal Spawn()
    {
      var playerAnimalGO = Manager.Get<PlayerAnimalsManager>().SpawnPlayerAnimal();
      
      playerAnimalGO.transform.position = transform.position;
      playerAnimalGO.transform.rotation = transform.rotation;
      playerAnimalGO.transform.localScale = transform.localScale;
      playerAnimalGO.transform.SetParent(transform, true);
      
      return playerAnimalGO.GetComponentInChildren<Animal>();
    }
  }
}
