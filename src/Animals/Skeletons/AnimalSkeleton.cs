using UnityEngine;

namespace Animals.Skeletons
{
    /// <summary>
    /// Root of a spawned animal. Prepare names the animal's skeleton config, puts the chosen
    /// visualisation under the animal and applies the strategies, all before the animal's Start.
    /// </summary>
    public class AnimalSkeleton : MonoBehaviour
    {
        /// <summary>
        /// Name of the AnimalCommonConfig asset under Animals/SkeletonsConfigs/.
        /// </summary>
        public string skeletonConfigName;

        [HideInInspector]
        public GameObject visualisationPrefab;

        public void Prepare(params AnimalPrepareStrategy[] strategies)
        {
            Animal animal = GetComponentInChildren<Animal>(true);
            animal.skeletonConfigScriptableObjectName = skeletonConfigName;
            // The engine's serializer never leaves a serializable field empty; neither does this.
            if (animal.animalConfig == null)
            {
                animal.animalConfig = new AnimalInstanceConfig();
            }

            // Without a visualisation the animal keeps whatever look its prefab has.
            if (visualisationPrefab != null)
            {
                GameObject visualisation = Instantiate(visualisationPrefab);
                visualisation.transform.SetParent(animal.transform, false);
                animal.visualisation = visualisation.transform;
                animal.mainRenderer = visualisation.GetComponentInChildren<SkinnedMeshRenderer>(true);
            }

            foreach (AnimalPrepareStrategy strategy in strategies)
            {
                strategy.Prepare(animal);
            }
        }
    }
}
