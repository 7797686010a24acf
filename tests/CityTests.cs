/*
 * Checks the city around the player: streamed blocks and traffic, parked and driving cars, damage
 * stages, alarm and corner lights, despawners and holes, people, quest elements, birds, and the
 * loaders and mesh combining behind them. Most tests start level 1 and steer it with Play
 * commands; the later ones build bare objects, register prefabs under resource paths and call
 * Engine.SendCollision or Engine.SendTrigger directly. The helpers search live objects by name on
 * each call, so a despawned car drops out of Cars, and a destroyed object compares equal to null
 * under Unity's equality.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Cars;
using Cars.Skeletons;
using Common.Managers;
using Gameplay;
using Gameplay.Collisions;
using Gameplay.QuestTypes;
using Maps;
using Maps.Elements;
using Maps.Schemes;
using States;
using UnityEngine;
using Xunit;
using Element = Gameplay.QuestTypes.DestroyElementsQuest.Element;

namespace Game.Tests
{
    public class CityTests
    {
        /// <summary>
        /// The number that the pattern's group matches in what `show NAME` prints.
        /// </summary>
        static float Shown(Play play, string name, string pattern)
        {
            // Invariant culture so a dot decimal parses alike on every locale; with no match the
            // group is empty and float.Parse throws, failing the test.
            return float.Parse(Regex.Match(play.Shown(name), pattern).Groups[1].Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A car's part as `show` names it: NAME[i] among the live objects of its name.
        /// </summary>
        static string Named(Component part)
        {
            // The index counts all live transforms of that name in FindObjectsOfType order, so the
            // third of three flares named alike gives NAME[2]; a transform not found gives -1.
            return part.name + "[" + System.Array.IndexOf(Object.FindObjectsOfType<Transform>().Where(t => t.name == part.name).ToArray(), part.transform) + "]";
        }

        static Car[] Cars(string name)
        {
            return Object.FindObjectsOfType<Car>().Where(car => car.name == name).ToArray();
        }

        /// <summary>
        /// The first live car of that name, once the player animal has hit it at that speed.
        /// </summary>
        static Car Hit(Play play, string name, float speed)
        {
            // The car is picked before the collision is sent, so it can be returned even after the
            // hit changes the scene.
            Car car = Cars(name)[0];
            play.Do("collide Animal " + name + " " + speed);
            return car;
        }

        static void AssertStopped(Car car)
        {
            // A stopped car has its AI input off and its engine audio silent.
            Assert.False(car.simpleAIInput.enabled);
            Assert.False(car.GetComponent<AudioSource>().isPlaying);
        }

        static bool Playing(string clip)
        {
            // Sources with no clip are skipped rather than read.
            return Object.FindObjectsOfType<AudioSource>().Any(source => source.clip != null && source.clip.name == clip && source.isPlaying);
        }

        [Fact]
        public void TheGroupNearTheCameraStreamsInAndDrivingAwaySwapsItAndDespawnsTheFarTraffic()
        {
            // Three seconds in only block 0 is streamed, no Scheme is left, the tile's combined
            // mesh holds 8 vertices and no separate Road object exists.
            Play play = Play.ToLevel(1).Do("wait 3");
            Assert.NotNull(GameObject.Find("Block0(Clone)"));
            Assert.Null(GameObject.Find("Block1(Clone)"));
            Assert.Empty(Object.FindObjectsOfType<Scheme>());
            Assert.Equal(8, GameObject.Find("Block0(Clone)/Tile(Clone)/Combined Mesh").GetComponent<MeshFilter>().sharedMesh.vertexCount);
            Assert.Null(GameObject.Find("Road"));
            Assert.NotEmpty(Cars("SMALLCar(Clone)"));
            Assert.NotNull(GameObject.Find("Person(Clone)"));

            // Moving the animal 200 along z leaves block 0 behind; five seconds later block 1 has
            // replaced it and the small cars and the person near the start are gone.
            GameObject.Find("Animal").transform.position = new Vector3(0f, 0f, 200f);
            play.Do("wait 5");
            Assert.NotNull(GameObject.Find("Block1(Clone)"));
            Assert.Null(GameObject.Find("Block0(Clone)"));
            Assert.Empty(Cars("SMALLCar(Clone)"));
            Assert.Null(GameObject.Find("Person(Clone)"));
        }

        [Fact]
        public void AParkedCarHasItsSkeletonsConfigLookAndStartingDamages()
        {
            Play play = Play.ToLevel(1);
            string shown = play.Shown("SedanSkeleton(Clone)");
            // Carriage returns are stripped so the newline check holds on either line ending.
            Assert.Contains("wholeCarPercentageDamages: 0.1\n", shown.Replace("\r", ""));
            Assert.Contains("isCarParked: True", shown);
            Car[] parked = Cars("SedanSkeleton(Clone)");
            // The two parked sedans wear the Hatchback and Truck looks, in FindObjectsOfType
            // order, read from the parent of each main renderer.
            Assert.Equal(new[] { "Hatchback(Clone)", "Truck(Clone)" }, parked.Select(car => car.mainRenderer.transform.parent.name));
            Assert.All(parked, car => Assert.NotNull(car.skeletonConfig));
        }

        [Fact]
        public void EachSpawnerDrivesItsSizesCarsAtItsSpeedsUpToItsMaximumAndAHitOneStops()
        {
            // After eight seconds each size has exactly two cars driving 8 to 10 along z, within
            // 0.1, all ahead of z -35 with their AI on.
            Play play = Play.ToLevel(1).Do("wait 8");
            foreach (string size in new[] { "SMALL", "MEDIUM", "BIG" })
            {
                Car[] traffic = Cars(size + "Car(Clone)");
                Assert.Equal(2, traffic.Length);
                Assert.All(traffic, car => Assert.InRange(car.body.velocity.z, 7.9f, 10.1f));
                Assert.All(traffic, car => Assert.True(car.transform.position.z > -35f && car.simpleAIInput.enabled));
            }

            Car hit = Hit(play, "SMALLCar(Clone)", 12f);
            play.Do("wait 0.1");
            AssertStopped(hit);
        }

        [Fact]
        public void HitsDamageACarByTheRuleWithEffectsByStageAndEnoughExplodeIt()
        {
            Play play = Play.ToLevel(1).Do("wait 2");
            Car car = Hit(play, "SedanSkeleton(Clone)", 12f);
            // (12 - 2) / 20, 0.7 of it to the hit corner and 0.1 to each other, averaged.
            Assert.Equal(0.1f + 0.5f / 4f, car.damages.wholeCarPercentageDamages, 3);
            // That damage shows smoke; a second hit at 22 replaces it with fire.
            Assert.NotNull(car.damages.effectsParent.Find("Smoke(Clone)"));
            Hit(play, "SedanSkeleton(Clone)", 22f);
            play.Do("wait 0.1");
            Assert.Null(car.damages.effectsParent.Find("Smoke(Clone)"));
            Assert.NotNull(car.damages.effectsParent.Find("Fire(Clone)"));

            // By the rule a hit of 400 gives (400 - 2) / 20 = 19.9, yet the whole-car damage stops
            // at 1, and the car explodes with its sound and stops.
            Car driving = Hit(play, "SMALLCar(Clone)", 400f);
            Assert.Equal(1f, driving.damages.wholeCarPercentageDamages);
            Assert.NotNull(driving.damages.effectsParent.Find("Explosion(Clone)"));
            Assert.True(Playing("CAR_EXPLODE"));
            AssertStopped(driving);
        }

        [Fact]
        public void AnAlarmFlashesForItsTimeAndADamagedCornerPutsOutItsLight()
        {
            Play play = Play.ToLevel(1).Do("wait 2");
            // A 4-unit hit on the parked sedan sets off its alarm; the rear-left flare is then
            // sampled every tenth of a second for two seconds.
            Car alarm = Hit(play, "SedanSkeleton(Clone)", 4f);
            Assert.True(alarm.carConfig.hasAlarm);
            string flare = Named(alarm.lights.rlFlare);
            List<float> flashes = new List<float>();
            for (int i = 0; i < 20; i++)
            {
                play.Do("wait 0.1");
                flashes.Add(Shown(play, flare, @"LensFlare on RGBA\(([\d.]+)"));
            }
            // Intensity swinging by more than 0.2 across the samples shows flashing; four seconds
            // after the hit the flare is off and a second later still the same.
            Assert.True(flashes.Max() - flashes.Min() > 0.2f);
            play.Do("wait 2");
            string after = play.Shown(flare);
            Assert.Contains("LensFlare off", after);
            Assert.Equal(after, play.Do("wait 1").Shown(flare));

            // The player comes at a driving car's front right.
            Car driving = Cars("SMALLCar(Clone)")[0];
            // Traffic drives along +z, as the spawner test checks, so an offset of +2 in x and z
            // puts the animal at the car's front right.
            GameObject.Find("Animal").transform.position = driving.transform.position + new Vector3(2f, 0f, 2f);
            Hit(play, "SMALLCar(Clone)", 12f);
            play.Do("wait 0.1");
            Assert.Contains("LensFlare off", play.Shown(Named(driving.lights.rrFlare)));
            Assert.Contains("LensFlare on", play.Shown(Named(driving.lights.rlFlare)));
        }

        [Fact]
        public void ADespawnerRemovesACarAndAHolePullsOneInWithoutFailingOnceItIsGone()
        {
            Play play = Play.ToLevel(1).Do("wait 3");
            // The despawner trigger removes one of the two small cars.
            play.Do("trigger Despawner SMALLCar(Clone)").Do("wait 0.1");
            Assert.Single(Cars("SMALLCar(Clone)"));

            Car car = Cars("MEDIUMCar(Clone)")[0];
            GameObject hole = GameObject.Find("Hole");
            play.Do("trigger Hole MEDIUMCar(Clone)");
            // Distance is taken right after the hole trigger; half a second later the car must be
            // on the falling layer, its AI off, and closer to the hole.
            float distance = Vector3.Distance(car.transform.position, hole.transform.position);
            play.Do("wait 0.5");
            Assert.Equal(LayerMask.NameToLayer("Car Falling Into Hole"), car.gameObject.layer);
            Assert.False(car.simpleAIInput.enabled);
            Assert.True(Vector3.Distance(car.transform.position, hole.transform.position) < distance);
            // Despawning the car while the hole still pulls it destroys it without raising any
            // exception.
            play.Do("trigger Despawner MEDIUMCar(Clone)").Do("wait 0.5");
            Assert.True(car == null);
            Assert.Equal(0, play.exceptions);
        }

        [Fact]
        public void AGroupStandsInARingAWalkerWalksAHitPersonRunsOrDiesAndTheRoadBlockOpensForACar()
        {
            Play play = Play.ToLevel(1);
            Mob[] people = Object.FindObjectsOfType<Mob>();
            Vector3 ring = new Vector3(-15f, 0f, -10f);
            // The first four people found stand 2 to 3 from (-15, 0, -10) and the fifth walks
            // faster than 1; this rests on FindObjectsOfType returning them in that order.
            Assert.All(people.Take(4), person => Assert.InRange(Vector3.Distance(person.transform.position, ring), 2f, 3f));
            Assert.All(people.Take(4), person => Assert.Equal(Mob.AIMode.STANDING, person.mode));
            Assert.Equal(Mob.AIMode.GO_FORWARD, people[4].mode);
            Assert.True(people[4].GetComponent<Rigidbody>().velocity.magnitude > 1f);

            // A plain hit at 5 sends person 0 running; the same hit while dashing kills it, plays
            // dieClip and removes it within 1.5 seconds while person 1 remains.
            play.Do("collide Animal Person(Clone) 5");
            Assert.Equal(Mob.AIMode.RUNNING_AWAY, people[0].mode);
            play.Do("press GameplayStateConnector.dashButton").Do("wait 0.1").Do("collide Animal Person(Clone) 5");
            Assert.Equal(Mob.AIMode.DEAD, people[0].mode);
            Assert.True(Playing("dieClip"));
            play.Do("wait 1.5");
            Assert.True(people[0] == null && people[1] != null);

            // A level config without a streamer leaves nothing to wait for: a spawner puts up its people.
            Manager.Get<LevelConfigManager>().levelConfig.streamer = null;
            // A copy of a spawner at (50, 0, 50) must put people within 5 of it in a tenth of a
            // second with no new exceptions.
            Object.Instantiate(Object.FindObjectOfType<MobSpawner>().gameObject).transform.position = new Vector3(50f, 0f, 50f);
            int exceptions = play.exceptions;
            play.Do("wait 0.1");
            Assert.Equal(exceptions, play.exceptions);
            Assert.Contains(Object.FindObjectsOfType<Mob>(), person => Vector3.Distance(person.transform.position, new Vector3(50f, 0f, 50f)) < 5f);

            // The animal entering the road block area leaves it shut; a car entering opens it and
            // leaving closes it again.
            play.Do("trigger RoadBlockArea Animal");
            Assert.DoesNotContain("opened: True", play.Shown("animator"));
            play.Do("trigger RoadBlockArea SedanSkeleton(Clone)");
            Assert.Contains("Animator opened: True", play.Shown("animator"));
            play.Do("untrigger RoadBlockArea SedanSkeleton(Clone)");
            Assert.Contains("Animator opened: False", play.Shown("animator"));
        }

        [Fact]
        public void KnockingDownTheQuestsElementsWinsTheQuestAndAnotherKindDoesNotCount()
        {
            Play play = Play.ToLevel(1);
            play.Do("collide Animal BENCH(Clone) 5");
            // The bench lies flat, its up axis horizontal, but is not the quest's kind, so
            // progress stays 0 of 3; three hydrants make 3 of 3 and two seconds later the level is
            // won.
            Assert.Equal(0f, GameObject.Find("BENCH(Clone)").transform.up.y, 3);
            Assert.Contains("questProgress: 0/3", play.Do("wait 0.1").Shown());
            for (int i = 0; i < 3; i++)
            {
                play.Do("collide Animal HYDRANT(Clone)[" + i + "] 5");
            }
            Assert.Contains("questProgress: 3/3", play.Do("wait 0.1").Shown());
            play.Do("wait 2");
            Assert.True(Play.machine.IsCurrentStateA<SuccessState>());
        }

        [Fact]
        public void ASwarmTurnsAtItsSpeed()
        {
            Play play = Play.ToLevel(1);
            // The yaw is parsed from the second rotation component; one second later it must be 45
            // more, wrapped at 360 and within 0.2, so 330 becomes 15.
            float yaw = Shown(play, "Birds", @"rotation \([\d.]+, ([\d.]+)");
            play.Do("wait 1");
            Assert.Equal((yaw + 45f) % 360f, Shown(play, "Birds", @"rotation \([\d.]+, ([\d.]+)"), 0.2);
        }

        /// <summary>
        /// Plays the player animal's part: tells the HitController of what it collides with.
        /// </summary>
        class Hitter : MonoBehaviour
        {
            void OnCollisionEnter(Collision collision)
            {
                // GetComponentInParent also checks the object itself, so an element's own
                // HitController is found.
                collision.transform.GetComponentInParent<HitController>().TriggerHit(collision);
            }
        }

        [Fact]
        public void ElementsArePutUpKnockedDownOnceAndCountedOnlyFromAQuestSpawnerOfTheQuestKind()
        {
            // A bare play with HYDRANT and BENCH prefabs registered, a quest for two hydrants, and
            // three spawners 3 apart: a quest hydrant, a plain hydrant and a quest bench.
            Play play = new Play();
            foreach (Element kind in new[] { Element.HYDRANT, Element.BENCH })
            {
                GameObject prefab = new GameObject(kind.ToString());
                prefab.AddComponent<HitController>();
                Resources.Register("Elements/" + kind, prefab);
            }
            QuestsManager quests = Play.quests;
            quests.SetQuest(new DestroyElementsQuest(Element.HYDRANT, 2, 10f));
            var spawners = new[] { (Element.HYDRANT, true), (Element.HYDRANT, false), (Element.BENCH, true) }.Select((s, i) =>
            {
                ElementSpawner spawner = new GameObject("Spawner").AddComponent<ElementSpawner>();
                (spawner.element, spawner.isQuestSpawner) = s;
                spawner.transform.position = new Vector3(i * 3f, 0f, 5f);
                return spawner;
            }).ToArray();
            // A tenth of a second lets each spawner put its element up as child 0.
            play.Do("wait 0.1");

            GameObject hitter = new GameObject("Hitter");
            hitter.AddComponent<Collider>();
            hitter.AddComponent<Hitter>();
            // The first spawner is hit twice, its hydrant already flat the second time. Only one
            // HYDRANT is counted: the repeat, the plain spawner's hydrant and the quest bench add
            // nothing.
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

            // Only two MEDIUM visualisations and one SMALL are registered, so twenty medium picks
            // show both medium ones and nothing else, and BIG, with none, gives null.
            IEnumerable<string> picked = Enumerable.Range(0, 20).Select(_ => VisualisationsLoader.GetRandomVisualisation(VisualisationsLoader.Size.MEDIUM).name);

            Assert.Equal(new[] { "Bus", "Van" }, picked.Distinct().OrderBy(n => n));
            Assert.Null(VisualisationsLoader.GetRandomVisualisation(VisualisationsLoader.Size.BIG));
        }

        [Fact]
        public void ATileKeepsOneSubmeshForEachMaterialOfTheMeshesItCombines()
        {
            new Play();
            GameObject tile = new GameObject("Tile");
            Material[] materials = { new Material { name = "Asphalt" }, new Material { name = "Paint" } };
            // Both static parts share the same two materials, so the combined tile keeps two
            // submeshes, one per material, not four.
            foreach (string name in new[] { "Road", "Crossing" })
            {
                GameObject part = new GameObject(name);
                part.transform.SetParent(tile.transform);
                part.isStatic = true;
                part.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.right, Vector3.forward } };
                part.AddComponent<MeshRenderer>().sharedMaterials = materials;
            }

            // Constructing the optimizer on the tile is enough to leave a Combined Mesh child
            // under it.
            new TileOptimizer(tile.transform);

            Transform combined = tile.transform.Find("Combined Mesh");
            Assert.Equal(materials, combined.GetComponent<MeshRenderer>().sharedMaterials);
            Assert.Equal(materials.Length, combined.GetComponent<MeshFilter>().sharedMesh.subMeshCount);
        }

        [Fact]
        public void AHoleTakesACarWithoutABodyWithoutFailing()
        {
            // A car with a collider but no Rigidbody enters the hole; a tenth of a second must
            // pass without any exception.
            Play play = new Play();
            GameObject hole = new GameObject("Hole");
            hole.AddComponent<Hole>();
            GameObject car = new GameObject("Car");
            car.AddComponent<Collider>();
            car.AddComponent<Car>();
            Engine.SendTrigger(hole, car, true);

            play.Do("wait 0.1");
            Assert.Equal(0, play.exceptions);
        }
    }
}
