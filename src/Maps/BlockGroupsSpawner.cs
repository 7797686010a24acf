using System.Collections.Generic;
using Maps.Schemes;
using UnityEngine;

namespace Maps
{
    /// <summary>
    /// Spawns and despawns block groups for WorldStreamer, one queued request per Update, so the
    /// work is spread over frames. Despawns go first. A group's prefab is loaded from prefabPath
    /// plus its name; its Scheme markers become their game objects, and its OptimizeThis parts are
    /// merged by TileOptimizer.
    /// </summary>
    public class BlockGroupsSpawner
    {
        private string prefabPath;

        private Queue<BlockGroup> groupsToSpawn = new Queue<BlockGroup>();
        private Queue<BlockGroup> groupsToDespawn = new Queue<BlockGroup>();
        private Dictionary<BlockGroup, GameObject> spawnedGroups = new Dictionary<BlockGroup, GameObject>();

        /// <summary>
        /// The groups are registered one by one as the camera nears or leaves them.
        /// </summary>
        public BlockGroupsSpawner(List<BlockGroup> blockGroups, string prefabPath)
        {
            this.prefabPath = prefabPath;
        }

        public void RegisterObjectToSpawn(BlockGroup blockGroup)
        {
            blockGroup.isWaiting = true;
            groupsToSpawn.Enqueue(blockGroup);
        }

        public void RegisterObjectToDespawn(BlockGroup blockGroup)
        {
            blockGroup.isWaiting = true;
            groupsToDespawn.Enqueue(blockGroup);
        }

        public void Update()
        {
            if (groupsToDespawn.Count > 0)
            {
                Despawn(groupsToDespawn.Dequeue());
            }
            else if (groupsToSpawn.Count > 0)
            {
                Spawn(groupsToSpawn.Dequeue());
            }
        }

        private void Spawn(BlockGroup blockGroup)
        {
            blockGroup.isWaiting = false;

            string path = prefabPath + blockGroup.groupName;
            GameObject prefab = Resources.Load<GameObject>(path);
            if (prefab == null)
            {
                Debug.LogWarning("Couldn't find block group " + path + "!");
                return;
            }

            GameObject root = Object.Instantiate(prefab);
            // LevelConfig.DespawnAll finds the group's root by this name.
            root.name = blockGroup.groupName + "(Clone)";

            foreach (Scheme scheme in root.GetComponentsInChildren<Scheme>())
            {
                if (scheme.prefab != null)
                {
                    GameObject instance = scheme.PrepareGameModeGO();
                    scheme.AdjustPositionByRaycastDown(instance);
                    // Parented to the root so the group's objects go with it.
                    instance.transform.SetParent(root.transform, true);
                }
                // A marker on the root itself loses only its Scheme component.
                if (scheme.gameObject == root)
                    Object.Destroy(scheme);
                else
                    Object.Destroy(scheme.gameObject);
            }

            foreach (OptimizeThis part in root.GetComponentsInChildren<OptimizeThis>())
            {
                new TileOptimizer(part.transform);
            }

            spawnedGroups[blockGroup] = root;
            blockGroup.isVisible = true;
        }

        private void Despawn(BlockGroup blockGroup)
        {
            blockGroup.isWaiting = false;
            blockGroup.isVisible = false;

            GameObject root;
            if (spawnedGroups.TryGetValue(blockGroup, out root))
            {
                spawnedGroups.Remove(blockGroup);
                // The root may already be gone, destroyed by LevelConfig.DespawnAll.
                if (root != null)
                {
                    Object.Destroy(root);
                }
            }
        }
    }
}
