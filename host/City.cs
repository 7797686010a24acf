// The host's stand-in for the city's assets: the block groups under Level/ with their scheme
// markers and the prefabs these point at, the car skeleton with its config and looks, the car
// templates the spawners clone, and the street elements, built from blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using Cars;
using Cars.Damages;
using Cars.Skeletons;
using Gameplay.Collisions;
using Maps;
using Maps.Elements;
using Maps.Schemes;
using UnityEngine;
using Element = Gameplay.QuestTypes.DestroyElementsQuest.Element;
using Size = Cars.Skeletons.VisualisationsLoader.Size;

namespace Host
{
    public static class City
    {
        const string SKELETON = "Sedan";
        // One car look of each size; the animals' looks share the first two folders, so parked
        // cars of those sizes name theirs.
        static readonly string[] LOOKS = { "Hatchback", "Saloon", "Truck" };
        static readonly Size[] SIZES = { Size.SMALL, Size.MEDIUM, Size.BIG };
        // The damage stages: smoke, a fire darkening with damage, and the explosion.
        static readonly string[] EFFECTS = { "Smoke", "Fire", "Explosion" };
        static readonly float[] THRESHOLDS = { 0.2f, 0.4f, 0.9f };
        // The street elements' kinds, NONE aside.
        static readonly Element[] KINDS = Enum.GetValues(typeof(Element)).Cast<Element>().Skip(1).ToArray();

        static GameObject prefabs;
        static Skeleton skeleton;
        static List<BlockGroup> groups;

        public static void Register()
        {
            // Every prefab is a child of one asset, so none of them plays.
            prefabs = Engine.MarkAsset(new GameObject("CityPrefabs"));
            CarCommonConfig config = new CarCommonConfig { alarmDuration = 2f };
            config.effectsConfigs = EFFECTS.Select((effect, i) => new CarDamages.DamageEffectConfig
            {
                damagesTreshold = THRESHOLDS[i],
                effect = new DamageParticles { particlesPrefab = Part(prefabs, effect, typeof(ParticleSystem)).GetComponent<ParticleSystem>(), explodesCar = i == 2, lerpStartColor = i == 1, lerpedStartColorTo = Color.black }
            }).ToArray();
            Resources.Register("Cars/SkeletonsConfigs/" + SKELETON, new CarCommonConfigScriptableObject { commonConfig = config });
            foreach (Size size in SIZES)
            {
                // The four corners' materials, whose names' digits the damages and lights read.
                GameObject look = Scenes.Child(prefabs, LOOKS[(int)size]);
                Scenes.Child(look, "Body").AddComponent<SkinnedMeshRenderer>().sharedMaterials = Enumerable.Range(1, 4).Select(i => new Material { name = "Corner" + i }).ToArray();
                Resources.Register("Visualisations/" + size + "/" + look.name, look);
            }
            foreach (Element kind in KINDS)
            {
                GameObject element = Part(prefabs, kind.ToString(), typeof(Collider), typeof(HitController));
                element.layer = LayerMask.NameToLayer("Destroyable");
                Resources.Register("Elements/" + kind, element);
            }
            skeleton = Car(prefabs, SKELETON + "Skeleton");

            groups = new List<BlockGroup>();
            GameObject tile = Part(prefabs, "Tile", typeof(OptimizeThis));
            Mesh square = new Mesh { vertices = new[] { Vector3.zero, Vector3.right, Vector3.forward, Vector3.one } };
            Material asphalt = new Material { name = "Asphalt" };
            foreach (string name in new[] { "Road", "Pavement" })
            {
                GameObject part = Part(tile, name, typeof(MeshFilter), typeof(MeshRenderer));
                part.isStatic = true;
                part.GetComponent<MeshFilter>().sharedMesh = square;
                part.GetComponent<MeshRenderer>().sharedMaterials = new[] { asphalt };
            }
            FillBlock(Group("Block0", Vector2.zero, tile));
            Group("Block1", new Vector2(0f, 200f), tile);
        }

        /// <summary>
        /// The level config's city: its streamer over the same block groups as the config, and the
        /// car templates of each size that the spawners clone, standing out of play below it.
        /// </summary>
        public static List<BlockGroup> Fill(GameObject config)
        {
            config.AddComponent<WorldStreamer>().blockGroups = groups;
            foreach (Size size in SIZES)
            {
                Skeleton template = Car(Scenes.Child(config, size.ToString()), size + "Car");
                template.transform.position = Vector3.down * 100f;
                template.visualisationPrefab = VisualisationsLoader.GetVisualisation(LOOKS[(int)size], size);
                template.Prepare(new PrepareStrategy[] { new PrepareTrafficNPCCar() });
            }
            return groups;
        }

        /// <summary>
        /// Two parked cars, a traffic spawner of each size, a group of people and a walker, five
        /// quest elements of each kind and a bench, a target place, and the hole, despawner, road
        /// block and swarm around the player's start.
        /// </summary>
        static void FillBlock(GameObject block)
        {
            for (int i = 0; i < 2; i++)
            {
                NPCCarScheme parked = Marker<NPCCarScheme>(block, skeleton.gameObject, -8f, 10f * (i + 1));
                parked.carSize = SIZES[2 * i];
                parked.visualisationPrefabName = i == 0 ? LOOKS[0] : "";
                parked.startingDamages = 0.1f;
            }
            GameObject carSpawner = Part(prefabs, "CarSpawner", typeof(CarSpawner));
            foreach (Size size in SIZES)
            {
                SpawnerScheme spawner = Marker<SpawnerScheme>(block, carSpawner, 10f + 5f * (int)size, -40f);
                spawner.sizeToSpawn = size;
                spawner.skeletonToSpawn = skeleton;
                spawner.delayMinMax = new Common.Utils.MinMax { min = 1f, max = 2f };
                spawner.velocityMinMax = new Common.Utils.MinMax { min = 8f, max = 10f };
                spawner.maxSpawns = 2;
            }
            GameObject person = Part(prefabs, "Person", typeof(Animator), typeof(Rigidbody), typeof(Collider), typeof(MobNavigator), typeof(HitController), typeof(Mob));
            person.layer = LayerMask.NameToLayer("Destroyable");
            Scenes.Child(person, "Body").AddComponent<SkinnedMeshRenderer>();
            Scenes.Child(person, "Blood").AddComponent<ParticleSystem>().playOnAwake = false;
            GameObject mobSpawner = Part(prefabs, "MobSpawner", typeof(MobSpawner));
            mobSpawner.GetComponent<MobSpawner>().mobsPrefabs = new[] { person };
            for (int i = 0; i < 2; i++)
            {
                Marker<MobSpawnerScheme>(block, mobSpawner, -15f, -10f + 15f * i).howMany = 4 - 3 * i;
            }
            GameObject elementSpawner = Part(prefabs, "ElementSpawner", typeof(ElementSpawner));
            elementSpawner.GetComponent<ElementSpawner>().element = Element.BENCH;
            // Five quest elements of each kind, enough for the first levels' destroy quests.
            foreach (Element kind in KINDS)
            {
                for (int i = 0; i < 5; i++)
                {
                    Marker<QuestElementScheme>(block, elementSpawner, 4f + 2f * (int)kind, 4f + 4f * i).element = kind;
                }
            }
            Marker<RandomElementScheme>(block, elementSpawner, 6f, 20f);
            Marker<TargetPlaceScheme>(block, Level.TargetPlace(prefabs, 6, Vector3.zero), -20f, 30f).special = Animals.Animations.AnimalAnimationController.SpecialSequence.PUSHUPS;

            // A hole in the big cars' lane, a despawner at the end of the traffic's road, a road block.
            foreach ((Type type, Vector3 at) in new[] { (typeof(Hole), new Vector3(20f, 0f, 40f)), (typeof(Despawner), new Vector3(15f, 0f, 80f)), (typeof(RoadBlockArea), new Vector3(-5f, 0f, 40f)) })
            {
                Part(block, type.Name, typeof(Collider), type).transform.localPosition = at;
            }
            GameObject birds = Part(block, "Birds", typeof(SwarmCenter));
            birds.transform.localPosition = new Vector3(0f, 20f, 0f);
            birds.GetComponent<SwarmCenter>().speed = 45f;
        }

        /// <summary>
        /// A block group's prefab under Level/ with a street tile, and its entry in the list.
        /// </summary>
        static GameObject Group(string name, Vector2 middle, GameObject tile)
        {
            GameObject group = Engine.MarkAsset(new GameObject(name));
            group.transform.position = new Vector3(middle.x, 0f, middle.y);
            Marker<TileScheme>(group, tile, 0f, 0f);
            Resources.Register("Level/" + name, group);
            groups.Add(new BlockGroup { groupName = name, middlePoint = middle });
            return group;
        }

        static T Marker<T>(GameObject group, GameObject prefab, float x, float z) where T : Scheme
        {
            T marker = Scenes.Child(group, typeof(T).Name).AddComponent<T>();
            marker.prefab = prefab;
            marker.transform.localPosition = new Vector3(x, 0f, z);
            return marker;
        }

        /// <summary>
        /// The car skeleton: the root names the skeleton config and carries every part of the car.
        /// </summary>
        static Skeleton Car(GameObject parent, string name)
        {
            GameObject car = Part(parent, name, typeof(Skeleton), typeof(Rigidbody), typeof(Collider), typeof(HitController),
                typeof(Car), typeof(CarDamages), typeof(CarLights), typeof(CarSimpleAIInput));
            car.layer = LayerMask.NameToLayer("Car");
            car.GetComponent<Rigidbody>().mass = 1000f;
            Scenes.Child(car, "SimplifiedPhysicsParent");
            car.GetComponent<Skeleton>().skeletonConfigName = SKELETON;
            return car.GetComponent<Skeleton>();
        }

        /// <summary>
        /// A blank object under parent with the components, the game's ones filled as the inspector shows them.
        /// </summary>
        static GameObject Part(GameObject parent, string name, params Type[] components)
        {
            GameObject part = Scenes.Child(parent, name);
            foreach (Type type in components)
            {
                Component component = part.AddComponent(type);
                if (type.Assembly == typeof(Car).Assembly)
                    Inspector.Fill(component);
            }
            return part;
        }
    }
}
