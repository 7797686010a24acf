/*
 * Spawns the current level from its config and tears it down again. LoadCurrentLevel spawns the
 * config prefab, rolls random weather and attaches looping city ambience.
 * DestroyPreviouslyLoadedLevel acts only after a successful load. It despawns streamed content,
 * destroys the level object and block groups, and deactivates every target place.
 */
using Common.Managers;
using Common.Managers.Audio;
using Gameplay.Audio;
using Maps.Elements;
using UnityEngine;

namespace Maps
{
  public class RuntimeLevelLoader : Singleton<RuntimeLevelLoader>
  {
    public bool anyLevelLoaded { get; private set; }

    GameObject loadedLevelGO;

    public bool LoadCurrentLevel()
    {
      var levelConfig = Manager.Get<LevelConfigManager>().levelConfig;
      var levelGO = levelConfig.SpawnConfig();
      // A missing prefab returns before weather or anyLevelLoaded change.
      if (levelGO == null) return false;
      
      Manager.Get<WeatherManager>().SetRandomWeather();
      
      loadedLevelGO = levelGO;
      AddCityAmbientSound(loadedLevelGO);
      anyLevelLoaded = true;
      
      return true;
    }

    public void DestroyPreviouslyLoadedLevel()
    {
      if (anyLevelLoaded)
      {
        WorldStreamer streamer = Manager.Get<LevelConfigManager>().levelConfig.streamer;
        if (streamer != null)
        {
          streamer.DespawnAll();
        }
        
        GameObject.Destroy(loadedLevelGO);
        Manager.Get<LevelConfigManager>().levelConfig.DespawnAll();

        foreach (var targetPlace in Object.FindObjectsOfType<TargetPlaceController>())
        {
          targetPlace.gameObject.SetActive(false);
        }
      }
    }

    void AddCityAmbientSound(GameObject levelGO)
    {
      AudioSource audioSource = levelGO.AddComponent<AudioSource>();
      audioSource.playOnAwake = true;
      audioSource.loop = true;
      
      var clip = Manager.Get<ClipsManager>().GetClipFor(GameSound.CITY_TRAFFIC);
      audioSource.clip = clip;
      // The clip starts at a random point at least one second from either end, so repeated loads
      // do not all open at the same spot.
      audioSource.time = Random.Range(1, clip.length - 1);
      audioSource.volume = 0.5f;
      audioSource.outputAudioMixerGroup = Manager.Get<SoundsManager>().masterMixerGroup;
      audioSource.Play();
    }
  }
}
