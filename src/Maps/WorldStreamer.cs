/*
 * Spawns and despawns block groups around the main camera and destroys registered transforms that
 * drift too far away. Update maps the camera's x/z to a 10 m grid and rechecks distances only when
 * the camera enters a new cell. A group whose middle point is over 100 m away is queued for
 * despawn, and one within 100 m for spawn. Registered transforms outside a 50 m square are
 * destroyed. The spawner's queue is pumped every frame for the first 3 s after Start, then at most
 * every 0.25 s.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Maps
{
    public class WorldStreamer : MonoBehaviour
    {
        private const float VIEW_DISTANCE = 100f;
        private const float PEOPLE_VIEW_DISTANCE = 50f;
        /// <summary>
        /// Grid cell size in metres. Example: x = 25 falls in cell 2, and x = -0.5 in cell -1,
        /// because FloorToInt rounds down.
        /// </summary>
        private const float CHECK_EVERY_METERS = 10;
        private const float VISIBILITY_REFRESH = 0.25f;

        
        private const float INIT_SPAWN_TIME = 3f;

        private float lastUpdateTime;
        private bool isInit;

        public List<BlockGroup> blockGroups = new List<BlockGroup>();
        public string prefabPath = "Level/";

        private BlockGroupsSpawner groupsSpawner;

        private int lastCameraCellX;
        private int lastCameraCellZ;

        /// <summary>
        /// Created in Start, so RegisterDespawnableTransform needs Start to have run first.
        /// </summary>
        private List<Transform> despawnableTransforms;

        void Start()
        {
            groupsSpawner = new BlockGroupsSpawner(blockGroups, prefabPath);

            // int.MaxValue cannot equal any real cell, so the first Update always runs a check.
            lastCameraCellX = int.MaxValue;
            lastCameraCellZ = int.MaxValue;

            despawnableTransforms = new List<Transform>();

            lastUpdateTime = Time.time;

            isInit = true;
        }

        public void RegisterDespawnableTransform(Transform despawnable)
        {
            despawnableTransforms.Add(despawnable);
        }

        void Update()
        {
            float cameraX = Camera.main.transform.position.x;
            float cameraZ = Camera.main.transform.position.z;
            int cellX = Mathf.FloorToInt(cameraX / CHECK_EVERY_METERS);
            int cellZ = Mathf.FloorToInt(cameraZ / CHECK_EVERY_METERS);

            if (lastCameraCellX != cellX || lastCameraCellZ != cellZ)
            {
                CheckSpawningAndDespawning(cameraX, cameraZ);

                lastCameraCellX = cellX;
                lastCameraCellZ = cellZ;
            }

            // lastUpdateTime stays at the Start time during this phase, so elapsed time counts
            // from Start. Example: at 2.9 s the spawner is pumped each frame; past 3 s the else
            // branch runs, isInit turns false and pumping drops to every 0.25 s.
            if (isInit && Time.time - lastUpdateTime < INIT_SPAWN_TIME)
            {
                groupsSpawner.Update();
            }
            else if (Time.time - lastUpdateTime > VISIBILITY_REFRESH)
            {
                groupsSpawner.Update();
                lastUpdateTime = Time.time;
                isInit = false;
            }
        }

        private void CheckSpawningAndDespawning(float cameraX, float cameraZ)
        {
            RefreshBlockGroupsVisibility(cameraX, cameraZ);
            DespawnDespawnableTransforms(cameraX, cameraZ);
        }

        private void RefreshBlockGroupsVisibility(float cameraX, float cameraZ)
        {
            Vector2 camerePosition = new Vector2(cameraX, cameraZ);

            foreach (BlockGroup blockGroup in blockGroups)
            {
                // Groups flagged isWaiting are not queued again until the flag clears.
                if (blockGroup.isWaiting)
                {
                    continue;
                }

                bool tooFar = IsTooFar(blockGroup.middlePoint, camerePosition);

                // Only state changes are queued: visible groups that are too far, and hidden ones
                // that are near.
                if (blockGroup.isVisible)
                {
                    if (tooFar)
                    {
                        groupsSpawner.RegisterObjectToDespawn(blockGroup);
                    }
                }
                else
                {
                    if (!tooFar)
                    {
                        groupsSpawner.RegisterObjectToSpawn(blockGroup);
                    }
                }
            }
        }

        private void DespawnDespawnableTransforms(float cameraX, float cameraZ)
        {
            // The index advances only when the item is kept, because RemoveAt shifts the next item
            // into slot i.
            for (int i = 0; i < despawnableTransforms.Count; )
            {
                Transform despawnable = despawnableTransforms[i];

                // Destroyed objects compare equal to null in Unity, so entries destroyed elsewhere
                // are pruned here.
                if (despawnable == null)
                {
                    despawnableTransforms.RemoveAt(i);
                    continue;
                }

                if (IsTooFarOptimized(despawnable.position.x, despawnable.position.z, cameraX, cameraZ))
                {
                    Destroy(despawnable.gameObject);
                    despawnableTransforms.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Empties the list, destroying the object of each entry that still exists; the index stays
        /// at 0 because each pass removes that entry.
        /// </summary>
        public void DespawnAll()
        {
            for (int i = 0; i < despawnableTransforms.Count; )
            {
                Transform despawnable = despawnableTransforms[i];

                if (despawnable != null)
                {
                    Destroy(despawnable.gameObject);
                }
                despawnableTransforms.RemoveAt(i);

            }
        }

        private bool IsTooFar(Vector2 first, Vector2 second)
        {
            // Euclidean distance in the x/z plane, using the group's middle point.
            return Vector2.Distance(first, second) > VIEW_DISTANCE;
        }

        public bool IsTooFarOptimized(float x, float z, float otherX, float otherZ)
        {
            // Square test per axis, not a circle. Example: offsets of 40 and 40 give a distance of
            // about 56.6, but this returns false since neither axis passes 50.
            return Mathf.Abs(x - otherX) > PEOPLE_VIEW_DISTANCE || Mathf.Abs(z - otherZ) > PEOPLE_VIEW_DISTANCE;
        }
    }
}
