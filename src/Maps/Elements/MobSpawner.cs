/*
 * Keeps one group of mobs per spawner. Start reads the level's streamer and picks the group's
 * mode. Update either spawns a full group when the list is empty or prunes entries Unity has
 * destroyed. Each spawned mob is registered with the streamer, if there is one, so the streamer
 * can despawn it.
 */
using System.Collections.Generic;
using Common.Managers;
using UnityEngine;

namespace Maps.Elements
{
  /// <summary>
  /// Spawns a group when the camera is near enough, or at once in a level without a streamer. No new
  /// group appears until every spawned member has been destroyed.
  /// </summary>
  public class MobSpawner : MonoBehaviour
  {
    public int count = 1;
    public GameObject[] mobsPrefabs;
    WorldStreamer streamer;
    Mob.AIMode mobAIMode;
    List<GameObject> spawnedPeople;

    void Start()
    {
      // A lone mob walks; a group stands still in its ring.
      mobAIMode = (count == 1) ? Mob.AIMode.GO_FORWARD : Mob.AIMode.STANDING;
      streamer = Manager.Get<LevelConfigManager>().levelConfig.streamer;
      spawnedPeople = new List<GameObject>();
    }

    void Update()
    {
      if (spawnedPeople.Count == 0)
      {
        if (streamer == null || !streamer.IsTooFarOptimized(transform.position.x, transform.position.z,
          Camera.main.transform.position.x, Camera.main.transform.position.z))
        {
          Spawn();
        }
      }
      else
      {
        // Destroyed objects compare equal to null; the index only advances when nothing was
        // removed, so each entry is checked once.
        for(var i = 0; i < spawnedPeople.Count; )
          if (spawnedPeople[i] == null)
            spawnedPeople.RemoveAt(i);
          else
            i++;
      }
    }
    
    void Spawn()
    {
      for (int i = 0; i < count; ++i)
      {
        int which = Random.Range(0, mobsPrefabs.Length);
        GameObject prefab = mobsPrefabs[which];
        GameObject mob = Instantiate(prefab);
        //Populate group
        mob.transform.position = transform.position;
        if (count > 1)
        {
          // Members are spaced evenly on a ring. With count 4 the angles are 0, π/2, π and 3π/2,
          // each at a random radius from 2 to 3, and LookRotation(-offset) turns each one to face
          // the centre.
          float angle = i * (Mathf.PI * 2 / count);
          float radius = Random.Range(2f, 3f);
          Vector3 offset = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
          mob.transform.position += offset;
          mob.transform.rotation = Quaternion.LookRotation(-offset);
        }
        else
          mob.transform.rotation = transform.rotation;
        // Instantiate has already run the Mob's Awake, which set GO_FORWARD, so this call replaces
        // that mode.
        mob.GetComponentInChildren<Mob>().SetMode(mobAIMode);

        spawnedPeople.Add(mob);
        if(streamer!=null)
          streamer.RegisterDespawnableTransform(mob.transform);
      }
    }
  }
}
