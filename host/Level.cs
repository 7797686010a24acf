// The host's stand-in for the level's assets: Level/Level0/config with its player spawners, target
// places, ground and city (City.cs), built from blank placeholders.
using Maps;
using Maps.Elements;
using UnityEngine;

namespace Host
{
    public static class Level
    {
        public static void Register()
        {
            GameObject config = new GameObject("Level0");
            config.SetActive(false);
            LevelConfigBehaviour behaviour = config.AddComponent<LevelConfigBehaviour>();
            behaviour.weatherType = WeatherManager.WeatherType.DAY;
            behaviour.blockGroups = City.Fill(config);
            // The tutorial's place is just ahead of its spawner; the others stand in a row ahead of
            // the random spawner, each just ahead of where a dance at the one before leaves the animal.
            Scenes.Child(config, "TutorialSpawner").AddComponent<TutorialPlayerAnimalSpawner>().transform.position = new Vector3(-20f, 0f, 0f);
            TargetPlace(config, 0, new Vector3(-20f, 0f, 1f));
            Scenes.Child(config, "RandomSpawner").AddComponent<RandomPlayerAnimalSpawner>();
            for (int i = 1; i <= 5; i++)
            {
                TargetPlace(config, i, new Vector3(0f, 0f, 1f + 6.7f * (i - 1)));
            }
            Scenes.Child(config, "Ground").AddComponent<Collider>();
            Resources.Register("Level/Level0/config", config);
            config.SetActive(true);
        }

        public static GameObject TargetPlace(GameObject config, int number, Vector3 position)
        {
            GameObject place = Scenes.Child(config, "TargetPlace" + number);
            place.transform.position = position;
            place.AddComponent<Collider>();
            TargetPlaceController controller = place.AddComponent<TargetPlaceController>();
            controller.pulsingParticleSystem = new[] { Scenes.Child(place, "Pulse").AddComponent<ParticleSystem>() };
            Inspector.Fill(controller);
            // The confetti waits for a dance there.
            controller.confettiParticles.playOnAwake = false;
            return place;
        }
    }
}
