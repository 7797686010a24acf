/*
 * Loads AnimalCommonConfig data from ScriptableObjects under Resources by name and caches each
 * result in a dictionary keyed by that name.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Animals.Skeletons
{
    public class AnimalCommonConfigLoader : Singleton<AnimalCommonConfigLoader>
    {
        private const string SCRIPTABLE_CONFIGS_PATH = "Animals/SkeletonsConfigs/";
        private Dictionary<string, AnimalCommonConfig> loadedConfigs = new Dictionary<string,AnimalCommonConfig>();
        
        public AnimalCommonConfig GetConfig(string configName)
        {
            AnimalCommonConfig configToReturn;
            if(!loadedConfigs.TryGetValue(configName, out configToReturn))
            {
                configToReturn = LoadConfig(configName);
                // A null from a failed load is cached too, so later calls for that name return
                // null without another Resources lookup or warning.
                loadedConfigs[configName] = configToReturn;
            }
            return configToReturn;            
        }

        private AnimalCommonConfig LoadConfig(string configName)
        {
            string path = SCRIPTABLE_CONFIGS_PATH + configName;
            AnimalCommonConfigScriptableObject configObject = Resources.Load<AnimalCommonConfigScriptableObject>(path);
            if(configObject == null)
            {
                Debug.LogWarning("Couldn't find " + SCRIPTABLE_CONFIGS_PATH + configName + " skeleton config scriptable object!");
                return null;
            }
            return configObject.commonConfig;
        }
    }
}
