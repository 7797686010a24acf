/*
 * A scene component that holds a level's editable settings. CopyFrom copies another instance's
 * values, and ApplyTo writes them onto a LevelConfig.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Maps
{
  public class LevelConfigBehaviour : MonoBehaviour
  {
    public WeatherManager.WeatherType weatherType;
    public List<BlockGroup> blockGroups;

    [HideInInspector]
    public bool hasLimitedTime = true;

    public void CopyFrom(LevelConfigBehaviour other)
    {
      weatherType = other.weatherType;
      // The list reference is shared, so changes to the list are seen through both components.
      blockGroups = other.blockGroups;
      hasLimitedTime = other.hasLimitedTime;
    }

    public void ApplyTo(LevelConfig levelConfig)
    {
      levelConfig.weatherType = weatherType;
      levelConfig.blockGroups = blockGroups;
      levelConfig.hasLimitedTime = hasLimitedTime;
    }
  }
}
