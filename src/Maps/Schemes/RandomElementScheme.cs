/*
 * Sets the spawned ElementSpawner's element when one is chosen. With NONE, the prefab's own value
 * is kept.
 */
using Gameplay.QuestTypes;
using Maps.Elements;
using UnityEngine;

namespace Maps.Schemes
{
  public class RandomElementScheme : Scheme
  {
    public DestroyElementsQuest.Element element;
    
    protected override void PrepareGameModeInstance(GameObject instance)
    {
      if (element != DestroyElementsQuest.Element.NONE)
      {
        var spawner = instance.GetComponent<ElementSpawner>();
        spawner.element = element;
      }
      
      base.PrepareGameModeInstance(instance);
    }
  }
}
