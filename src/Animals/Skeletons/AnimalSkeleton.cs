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

        public void Prepare(params PrepareStrategy[] strategies)
        {
            Animal animal = GetComponentInChildren<Animal>(true);
            animal.skeletonConfigScriptableObjectName = skeletonConfigName;

            // Without a visualisation the animal keeps whatever look its prefab has.
            if (visualisationPrefab != null)
            {
                GameObject visualisation = Instantiate(visualisationPrefab);
                visualisation.transform.SetParent(animal.transform, false);
                animal.visualisation = visualisation.transform;
                animal.mainRenderer = visualisation.GetComponentInChildren<SkinnedMeshRenderer>(true);
            }

            foreach (PrepareStrategy strategy in strategies)
            {
                strategy.Prepare(animal);
            }
        }
    }
}
