/*
 * Loads car common configs from Resources by name and caches them in a singleton, so each name is
 * loaded at most once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Cars.Skeletons
{
    public class CarCommonConfigLoader : Singleton<CarCommonConfigLoader>
    {
        private const string SCRIPTABLE_CONFIGS_PATH = "Cars/SkeletonsConfigs/";

        Dictionary<string, CarCommonConfig> loadedConfigs = new Dictionary<string, CarCommonConfig>();

        public CarCommonConfig GetConfig(string configName)
        {
            CarCommonConfig config;
            // A missing asset is cached as null too, so later calls return null without loading or
            // warning again.
            if (!loadedConfigs.TryGetValue(configName, out config))
            {
                config = LoadConfig(configName);
                loadedConfigs[configName] = config;
            }

            return config;
        }

        private CarCommonConfig LoadConfig(string configName)
        {
            // configName is a path relative to the Cars/SkeletonsConfigs folder inside Resources.
            string path = SCRIPTABLE_CONFIGS_PATH + configName;
            CarCommonConfigScriptableObject scriptableConfig = Resources.Load<CarCommonConfigScriptableObject>(path);
            if (scriptableConfig == null)
            {
                Debug.LogWarning("Couldn't find "+SCRIPTABLE_CONFIGS_PATH + configName+ " skeleton config scriptable object!");
                return null;
            }

            return scriptableConfig.commonConfig;
        }
    }
}
