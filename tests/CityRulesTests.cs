using System.Collections.Generic;
using System.Linq;
using Cars;
using Cars.Skeletons;
using Common.Managers;
using Gameplay;
using Gameplay.Collisions;
using Gameplay.QuestTypes;
using Maps.Elements;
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
            void OnCollisionEnter(Collision collision)
            {
                collision.transform.GetComponentInParent<HitController>().TriggerHit(collision);
            }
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

            GameObject hitter = new GameObject("Hitter");
            hitter.AddComponent<Collider>();
            hitter.AddComponent<Hitter>();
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
        public void AHoleTakesACarWithoutABodyWithoutFailing()
        {
            Play play = new Play();
            int failures = 0;
            Application.logMessageReceived += (message, trace, type) => failures += type == LogType.Exception ? 1 : 0;
            GameObject hole = new GameObject("Hole");
            hole.AddComponent<Hole>();
            GameObject car = new GameObject("Car");
            car.AddComponent<Collider>();
            car.AddComponent<Car>();
            Engine.SendTrigger(hole, car, true);

            play.Do("wait 0.1");
            Assert.Equal(0, failures);
        }
    }
}
