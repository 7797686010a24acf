/*
 * Keeps a table of weather presets set in the inspector and applies one to the skybox, the
 * directional light, flat ambient lighting and linear fog. Init builds the lookup by type;
 * SetWeather builds it lazily if Init has not run yet, applies the preset found and records it in
 * currentWeatherInfo.
 */
namespace Maps
{
    using System.Collections.Generic;
    using Common.Managers;
    using UnityEngine;
    using UnityEngine.Rendering;

    public class WeatherManager : Common.Managers.Manager
    {
        public enum WeatherType
        {
            DAY,
            DAY_RAINY,
            NIGHT,
            NIGHT_RAINY,
            GARAGE,
        }

        [System.Serializable]
        public class WeatherInfo
        {
            public WeatherType type;
            public Material skyboxMaterial;

            public Color directionalLightColor = Color.white;
            /// <summary>
            /// Range only limits the inspector slider; values set from code are not clamped here.
            /// </summary>
            [Range(0, 8)] public float directionalLightIntensity = 1;

            public Color ambientColor = Color.gray;
            [Range(0, 8)] public float ambienIntensity = 1;

            public Color fogColor = Color.gray;

            public bool hasRain;
            public bool hasNightVignette;
            public bool hasHalosAndLights;
        }

        public Light globalDirectionalLight;
        public List<WeatherInfo> weatherInfos = new List<WeatherInfo>();

        private Dictionary<WeatherType, WeatherInfo> weathersDictionary;
        /// <summary>
        /// Set only after a preset has been applied in full; it stays null until the first
        /// successful SetWeather call.
        /// </summary>
        public WeatherInfo currentWeatherInfo { get; private set; }

        public override void Init()
        {
            PrepareWeathersDictionary();
        }

        private void OnValidate()
        {
        }

        private void PrepareWeathersDictionary()
        {
            weathersDictionary = new Dictionary<WeatherType, WeatherInfo>();
            foreach (WeatherInfo weatherInfo in weatherInfos)
            {
                // The first entry of a type wins; later duplicates are warned about and ignored.
                if (weathersDictionary.ContainsKey(weatherInfo.type))
                {
                    Debug.LogWarning("Duplicated weather type config! " + weatherInfo.type);
                    continue;
                }

                weathersDictionary[weatherInfo.type] = weatherInfo;
            }
        }

        public void SetRandomWeather()
        {
            // Always selects DAY; no random choice is made.
            SetWeather(WeatherType.DAY);
        }

        public void SetWeather(WeatherType type)
        {
            if (weathersDictionary == null)
            {
                PrepareWeathersDictionary();
            }

            WeatherInfo weatherInfo;

            // An unconfigured type leaves lighting, fog and currentWeatherInfo unchanged.
            if (!weathersDictionary.TryGetValue(type, out weatherInfo))
            {
                Debug.LogWarning("There's no weather defined for type " + type);
                return;
            }

            // The skybox goes both to the CameraController singleton and to RenderSettings.
            MonoBehaviourSingleton<CameraController>.get.skyboxMaterial = weatherInfo.skyboxMaterial;
            RenderSettings.skybox = weatherInfo.skyboxMaterial;

            globalDirectionalLight.color = weatherInfo.directionalLightColor;
            globalDirectionalLight.intensity = weatherInfo.directionalLightIntensity;

            // Flat mode makes ambientSkyColor the single ambient colour.
            RenderSettings.ambientMode = AmbientMode.Flat;
            RenderSettings.ambientSkyColor = weatherInfo.ambientColor;
            RenderSettings.ambientIntensity = weatherInfo.ambienIntensity;

            RenderSettings.fog = true;
            RenderSettings.fogMode = FogMode.Linear;
            RenderSettings.fogColor = weatherInfo.fogColor;
            // Fog distances are fixed at 65 to 80 units for every preset; only the colour comes
            // from the preset.
            RenderSettings.fogStartDistance = 65;
            RenderSettings.fogEndDistance = 80;

            currentWeatherInfo = weatherInfo;
        }
    }
}
