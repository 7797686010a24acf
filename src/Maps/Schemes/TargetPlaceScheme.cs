/*
 * Passes the chosen special sequence to the spawned TargetPlaceController and skips the base hook,
 * which is empty.
 */
using Animals.Animations;
using Maps.Elements;
using UnityEngine;

namespace Maps.Schemes
{
  public class TargetPlaceScheme : Scheme
  {
    public AnimalAnimationController.SpecialSequence special;

    protected override void PrepareGameModeInstance(GameObject instance)
    {
      var targetPlace = instance.GetComponent<TargetPlaceController>();
      targetPlace.special = special;
    }
  }
}
