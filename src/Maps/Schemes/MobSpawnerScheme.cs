/*
 * Copies howMany into the spawned MobSpawner's count before base preparation runs.
 */
using Maps.Elements;
using UnityEngine;

namespace Maps.Schemes
{
  public class MobSpawnerScheme : Scheme
  {
    public int howMany = 1;

    protected override void PrepareGameModeInstance(GameObject instance)
    {
      var spawner = instance.GetComponent<MobSpawner>();
      spawner.count = howMany;
      
      base.PrepareGameModeInstance(instance);
    }
  }
}
