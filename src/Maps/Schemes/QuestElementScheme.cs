/*
 * Marks the spawned ElementSpawner as a quest spawner, then runs RandomElementScheme's
 * preparation, which may also set its element.
 */
using Gameplay.QuestTypes;
using Maps.Elements;
using UnityEngine;

namespace Maps.Schemes
{
  public class QuestElementScheme : RandomElementScheme
  {
    protected override void PrepareGameModeInstance(GameObject instance)
    {
      var spawner = instance.GetComponent<ElementSpawner>();
      spawner.isQuestSpawner = true;
      
      base.PrepareGameModeInstance(instance);
    }
  }
}
