/*
 * Adds nothing to PlayerAnimalSpawner and inherits Spawn unchanged.
 */
using Animals;
using UnityEngine;

namespace Maps.Elements
{
  public class TutorialPlayerAnimalSpawner : PlayerAnimalSpawner
  {
  }
}
