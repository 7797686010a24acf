/*
 * Holds the current level's settings and loads them from a prefab chosen by index under Resources.
 * SpawnConfig instantiates that prefab, copies its LevelConfigBehaviour values in and keeps its
 * WorldStreamer. DespawnAll destroys block group roots found by their clone names.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Maps
{
  public class LevelConfig
  {
    /// <summary>
    /// levelIndex is zero-based, so index 0 is level 1.
    /// </summary>
    public int levelNo => levelIndex + 1;
    public WeatherManager.WeatherType weatherType;
    public List<BlockGroup> blockGroups;

    [HideInInspector]
    public int levelIndex;

    [HideInInspector]
    public WorldStreamer streamer;

    [HideInInspector]
    public bool hasLimitedTime = true;
    
    string pathToPrefab => $"Level/Level{levelIndex}";

    public GameObject SpawnConfig()
    {
      // For index 2 this loads "Level/Level2/config".
      var prefab = Resources.Load<GameObject>($"{pathToPrefab}/config");
      if (prefab == null)
      {
        Debug.LogWarning($"Could not find {pathToPrefab}/config");
        return null;
      }

      var configGo = GameObject.Instantiate(prefab);

      var behaviour = configGo.GetComponent<LevelConfigBehaviour>();
      behaviour.ApplyTo(this);
      streamer = configGo.GetComponent<WorldStreamer>();

      return configGo;
    }

    public void DespawnAll()
    {
      if (blockGroups == null) return;
      foreach (var group in blockGroups)
      {
        // Roots are found by Unity's default "(Clone)" suffix, so a renamed instance is not found
        // and is left in place.
        var root = GameObject.Find($"{group.groupName}(Clone)");
        if (root != null)
        {
          group.isVisible = false;
          GameObject.Destroy(root);
        }
      }
    }
  }
}
