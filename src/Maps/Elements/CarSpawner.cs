/*
 * Spawns AI-driven cars at this object's pose while the main camera is within 250 units, and
 * destroys tracked cars that are off-screen and damaged past their starting level. Start picks the
 * car templates from the level config child named after the size and schedules the first spawn.
 * After that, FixedUpdate drives both spawning and cleanup. Every spawner shares one static
 * streamer, which also receives each new car for despawning.
 */
using System.Collections.Generic;
using Cars;
using Cars.Skeletons;
using Common.Managers;
using Common.Utils;
using Gameplay;
using States;
using UnityEngine;
using VisualisationsLoader = Cars.Skeletons.VisualisationsLoader;

namespace Maps.Elements
{
    public class CarSpawner : MonoBehaviour
    {
        private const float DISTANCE_TO_ENABLE_SPAWN = 250.0f;
        private const float MIN_DAMAGES_TO_DESTROY_IF_NOT_VISIBLE = 0.05f;

        /// <summary>
        /// Force spawned car to have velocity = 0 - regardless of velocityMinMax
        /// </summary>
        public bool startStopped;
        
        /// <summary>
        /// Controlls how much time spawner is supposed to wait between spawning cars (each spawn wait time is within delayMinMax range)
        /// </summary>
        public MinMax delayMinMax = new MinMax { min = 10.0f, max = 12.0f };

        /// <summary>
        /// Controlls how fast spawned cars are expected to go (each car has separete velocity, within velocityMinMax range)
        /// </summary>
        public MinMax velocityMinMax = new MinMax { min = 10.0f, max = 12.0f };

        /// <summary>
        /// Force spawned car to have damages percentage equal to startingDamages.
        /// </summary>
        public float startingDamages;

        public AnimationCurve steeringCurve = AnimationCurve.Linear(0.0f, 0.0f, 5.0f, 0.0f);

        /// <summary>
        /// Caps the total number of cars over the spawner's lifetime; spawnedCount is not
        /// decremented when cars are destroyed.
        /// </summary>
        public int maxSpawns = int.MaxValue;

        public float brakesPower = 0.5f;

        public Skeleton skeletonToSpawn;

        /// <summary>
        /// Use skeletons of a given size only
        /// </summary>
        public VisualisationsLoader.Size size;

        /// <summary>
        /// Is this car spawner actively spawning cars?
        /// </summary>
        private bool spawningEnabled;

        private IEnumerator<Car> carsToSpawnEnumerator;

        private List<Car> spawnedCars;
        private float nextSpawnTime;
        private int spawnedCount;

        /// <summary>
        /// Static, so all spawners share one reference; the first spawner whose Start finds it null
        /// fetches it.
        /// </summary>
        private static WorldStreamer worldStreamer;

        private void Start()
        {
            var carsToSpawn = GetCarsToSpawnList(size);
            carsToSpawnEnumerator = Enumerators.RandomButNotPrevious(carsToSpawn);

            spawnedCars = new List<Car>();
            // The first spawn waits a random delay drawn from delayMinMax, like every later one.
            PlanNextSpawnTime();
            if (worldStreamer == null)
                worldStreamer = Manager.Get<LevelConfigManager>().levelConfig.streamer;
        }

        private void FixedUpdate()
        {
            var dist = Vector3.Distance(transform.position, Camera.main.transform.position);
            // Rechecked every physics step. With the camera 300 units away, spawning stops, but
            // disposal below still runs.
            spawningEnabled = (dist < DISTANCE_TO_ENABLE_SPAWN);

            // The next time is planned only after a spawn. An overdue time therefore stays pending
            // while the camera is far, and a car spawns as soon as the camera comes back in range.
            if (spawningEnabled && (spawnedCount < maxSpawns) && (Time.time > nextSpawnTime))
            {
                Spawn();
                PlanNextSpawnTime();
            }

            if (spawnedCars.Count > 0)
                DisposeAppropriateCars();
        }

        private List<Car> GetCarsToSpawnList(VisualisationsLoader.Size size)
        {
            var levelConfigBehaviour = FindObjectOfType<LevelConfigBehaviour>();
            if (levelConfigBehaviour != null)
            {
                var transforms = levelConfigBehaviour.GetComponentsInChildren<Transform>();
                foreach (var trans in transforms)
                {
                    // The first transform whose name equals the enum value's name wins, and
                    // inactive cars under it are included. Returns null if nothing matches.
                    if (trans.name.Equals(size.ToString()))
                    {
                        var cars = new List<Car>();
                        cars.AddRange(trans.gameObject.GetComponentsInChildren<Car>(true));
                        return cars;
                    }
                }
            }

            return null;
        }

        private void Spawn()
        {
            carsToSpawnEnumerator.MoveNext();
            var carToSpawn = carsToSpawnEnumerator.Current;

            var carObject = Instantiate(carToSpawn.gameObject);
            carObject.transform.position = transform.position;
            carObject.transform.rotation = transform.rotation;
            // Multiplies the template's local scale by the spawner's world scale. A template at 1
            // under a spawner scaled 2 gives a car twice the size.
            carObject.transform.localScale = new Vector3(carObject.transform.localScale.x * transform.lossyScale.x, carObject.transform.localScale.y * transform.lossyScale.y, carObject.transform.localScale.z * transform.lossyScale.z);

            var car = carObject.GetComponent<Car>();
            car.carConfig.startingDamages = startingDamages;

            var carInput = car.GetComponent<CarSimpleAIInput>();
            carInput.desiredVelocity = velocityMinMax.GetRandom();
            carInput.steeringCurve =  steeringCurve;
            carInput.brakesPower = brakesPower;
            // Zero when startStopped; otherwise the car starts at the same random speed the AI
            // aims for, e.g. 11 drawn from 10–12.
            car.body.velocity = car.transform.forward * (startStopped? 0.0f : carInput.desiredVelocity);

            spawnedCars.Add(car);

            if (worldStreamer != null)
                worldStreamer.RegisterDespawnableTransform(carObject.transform);

            spawnedCount++;
        }

        private void PlanNextSpawnTime()
        {
            nextSpawnTime = Time.time + delayMinMax.GetRandom();
        }

        private void DisposeAppropriateCars()
        {
            // The index advances only when nothing is removed, because RemoveAt shifts the next
            // car into slot i.
            int i = 0;
            while (i < spawnedCars.Count)
            {
                // Unity's == reports cars destroyed elsewhere as null, so they are simply dropped
                // from the list.
                if (spawnedCars[i] == null)
                    spawnedCars.RemoveAt(i);
                else
                {
                    if (ShouldBeDisposed(spawnedCars[i]))
                    {
                        Destroy(spawnedCars[i].gameObject);
                        spawnedCars.RemoveAt(i);
                    }
                    else
                        i++;
                }
            }
        }

        private bool ShouldBeDisposed(Car car)
        {
            // The threshold is relative to the spawn damage. With startingDamages 0.2, a car must
            // exceed 0.25 and be seen by no camera to be removed.
            var minDamage = startingDamages + MIN_DAMAGES_TO_DESTROY_IF_NOT_VISIBLE;
            var invisibleAndVeryDamaged = car.damages.wholeCarPercentageDamages > minDamage && !car.mainRenderer.isVisible;

            return invisibleAndVeryDamaged;
        }
    }
}
