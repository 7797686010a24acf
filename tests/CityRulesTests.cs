using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Cars;
using Cars.Damages;
using Cars.Skeletons;
using Common.Managers;
using Gameplay;
using Gameplay.Collisions;
using Gameplay.QuestTypes;
using Maps;
using Maps.Elements;
using Maps.Schemes;
using UnityEngine;
using Xunit;
using Element = Gameplay.QuestTypes.DestroyElementsQuest.Element;

namespace Game.Tests
{
    public class CityRulesTests
    {
        /// <summary>
        /// Plays the player animal's part: tells the HitController of what it collides with.
        /// </summary>
        class Hitter : MonoBehaviour
        {
            public bool dashing;

            void OnCollisionEnter(Collision collision)
            {
                HitController hit = collision.transform.GetComponentInParent<HitController>();
                if (dashing) hit.TriggerDashHit(collision); else hit.TriggerHit(collision);
            }
        }

        static GameObject NewHitter(bool dashing)
        {
            GameObject hitter = new GameObject("Hitter");
            hitter.AddComponent<Collider>();
            hitter.AddComponent<Hitter>().dashing = dashing;
            return hitter;
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        /// <summary>
        /// A blank material of a look's asset, which the stand-in otherwise makes only as a copy.
        /// </summary>
        static Material NewMaterial(string name)
        {
            Material material = (Material)RuntimeHelpers.GetUninitializedObject(typeof(Material));
            typeof(Material).GetField("colors", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(material, new Dictionary<string, Color>());
            typeof(Material).GetField("floats", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(material, new Dictionary<string, float>());
            material.name = name;
            return material;
        }

        /// <summary>
        /// A driving AI car with its damages and driving lights, in a weather with lights, started.
        /// </summary>
        static Car NewCar(Play play)
        {
            WeatherManager weather = Object.FindObjectOfType<WeatherManager>();
            weather.weatherInfos.Add(new WeatherManager.WeatherInfo { type = WeatherManager.WeatherType.NIGHT, hasHalosAndLights = true });
            weather.SetWeather(WeatherManager.WeatherType.NIGHT);
            Resources.Register("Cars/SkeletonsConfigs/CityTestCar", new CarCommonConfigScriptableObject());

            GameObject go = new GameObject("Car");
            go.SetActive(false);
            Car car = go.AddComponent<Car>();
            car.skeletonConfigScriptableObjectName = "CityTestCar";
            car.carConfig.hasDrivingLights = true;
            go.AddComponent<Rigidbody>().mass = 1000f;
            go.AddComponent<CarDamages>();
            go.AddComponent<CarSimpleAIInput>().desiredVelocity = 10f;
            CarLights lights = go.AddComponent<CarLights>();
            lights.rlFlare = Child(go, "rlFlare").AddComponent<LensFlare>();
            lights.rrFlare = Child(go, "rrFlare").AddComponent<LensFlare>();
            lights.blFlare = Child(go, "blFlare").AddComponent<LensFlare>();
            lights.brFlare = Child(go, "brFlare").AddComponent<LensFlare>();
            Child(go, "SimplifiedPhysicsParent");
            Child(go, "Look").AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { "1", "2", "3", "4" }.Select(NewMaterial).ToArray();
            go.SetActive(true);
            play.Do("wait 0.1");
            return car;
        }

        [Fact]
        public void ElementsArePutUpKnockedDownOnceAndCountedOnlyFromAQuestSpawnerOfTheQuestKind()
        {
            Play play = new Play();
            foreach (Element kind in new[] { Element.HYDRANT, Element.BENCH })
            {
                GameObject prefab = new GameObject(kind.ToString());
                prefab.AddComponent<HitController>();
                Resources.Register("Elements/" + kind, prefab);
            }
            QuestsManager quests = Manager.Get<QuestsManager>();
            quests.SetQuest(new DestroyElementsQuest(Element.HYDRANT, 2, 10f));
            var spawners = new[] { (Element.HYDRANT, true), (Element.HYDRANT, false), (Element.BENCH, true) }.Select((s, i) =>
            {
                ElementSpawner spawner = new GameObject("Spawner").AddComponent<ElementSpawner>();
                (spawner.element, spawner.isQuestSpawner) = s;
                spawner.transform.position = new Vector3(i * 3f, 0f, 5f);
                return spawner;
            }).ToArray();
            play.Do("wait 0.1");

            GameObject hitter = NewHitter(false);
            foreach (ElementSpawner spawner in spawners.Append(spawners[0]))
            {
                Transform element = spawner.transform.GetChild(0);
                Assert.Equal(spawner.element + "(Clone)", element.name);
                Engine.SendCollision(hitter, element.gameObject, 5f);
                Assert.Equal(0f, element.up.y, 3);
            }
            Assert.Equal(new[] { Element.HYDRANT }, quests.stats.destroyedElements);
        }

        [Fact]
        public void ADashHitKillsAPersonAndAPlainHitMakesOneRunAway()
        {
            Play play = new Play();
            Mob[] people = new Mob[2];
            for (int i = 0; i < 2; i++)
            {
                GameObject person = new GameObject("Person");
                person.AddComponent<Animator>();
                person.AddComponent<Rigidbody>();
                person.AddComponent<MobNavigator>();
                person.AddComponent<HitController>();
                people[i] = person.AddComponent<Mob>();
                Engine.SendCollision(NewHitter(i == 0), person, 5f);
            }

            Assert.Equal(new[] { Mob.AIMode.DEAD, Mob.AIMode.RUNNING_AWAY }, people.Select(p => p.mode));
            play.Do("wait 1.5");
            Assert.True(people[0] == null && people[1] != null);
        }

        [Fact]
        public void AnExplodedCarStopsDrivingAndItsEngine()
        {
            Car car = NewCar(new Play());
            AudioSource engine = car.GetComponent<AudioSource>();
            Assert.True(engine.isPlaying);

            car.damages.Explode();

            Assert.False(car.simpleAIInput.enabled);
            Assert.False(engine.isPlaying);
        }

        [Fact]
        public void ARandomVisualisationIsAnyOfThatSize()
        {
            Engine.Reset();
            foreach (string path in new[] { "MEDIUM/Van", "MEDIUM/Bus", "SMALL/Mini" })
            {
                Resources.Register("Visualisations/" + path, new GameObject(path.Split('/')[1]));
            }

            IEnumerable<string> picked = Enumerable.Range(0, 20).Select(_ => VisualisationsLoader.GetRandomVisualisation(VisualisationsLoader.Size.MEDIUM).name);

            Assert.Equal(new[] { "Bus", "Van" }, picked.Distinct().OrderBy(n => n));
            Assert.Null(VisualisationsLoader.GetRandomVisualisation(VisualisationsLoader.Size.BIG));
        }

        [Fact]
        public void AHitAICarStopsDrivingAndItsHitCornerPutsOutItsLight()
        {
            Play play = new Play();
            Car car = NewCar(play);
            Assert.True(car.simpleAIInput.enabled);

            // The wall stands at the car's front right.
            GameObject wall = new GameObject("Wall");
            wall.AddComponent<Collider>();
            wall.transform.position = car.transform.position + new Vector3(2f, 0f, 2f);
            Engine.SendCollision(wall, car.gameObject, 12f);
            play.Do("wait 0.1");

            Assert.False(car.simpleAIInput.enabled);
            Assert.False(car.GetComponent<AudioSource>().isPlaying);
            Assert.False(car.lights.rrFlare.enabled);
            Assert.True(car.lights.rlFlare.enabled);
        }

        [Fact]
        public void ASpawnerSchemeGivesItsSizeToTheSpawner()
        {
            new Play();
            GameObject prefab = new GameObject("CarSpawner");
            prefab.AddComponent<CarSpawner>();
            SpawnerScheme scheme = new GameObject("SpawnerScheme").AddComponent<SpawnerScheme>();
            scheme.prefab = Engine.MarkAsset(prefab);
            scheme.sizeToSpawn = VisualisationsLoader.Size.BIG;

            Assert.Equal(VisualisationsLoader.Size.BIG, scheme.PrepareGameModeGO().GetComponent<CarSpawner>().size);
        }

        [Fact]
        public void AHoleFailsNeitherOnABodyGoneNorOnACarWithoutOne()
        {
            Play play = new Play();
            int failures = 0;
            Application.logMessageReceived += (message, trace, type) => failures += type == LogType.Exception ? 1 : 0;
            GameObject hole = new GameObject("Hole");
            hole.AddComponent<Hole>();
            GameObject[] cars = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                cars[i] = new GameObject("Car");
                cars[i].AddComponent<Collider>();
                cars[i].AddComponent<Car>();
                cars[i].transform.position = new Vector3(3f, 0f, 0f);
                Engine.SendTrigger(hole, cars[i], true);
            }
            cars[0].AddComponent<Rigidbody>();
            Engine.SendTrigger(hole, cars[0], true);

            play.Do("wait 0.1");
            Assert.True(cars[0].transform.position.x < 3f && cars[1].transform.position.x == 3f);
            Object.Destroy(cars[0]);
            play.Do("wait 0.1");
            Assert.Equal(0, failures);
        }
    }
}
