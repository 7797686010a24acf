using UnityEngine;

namespace Cars.Skeletons
{
    /// <summary>
    /// Root of a car made from a scheme. Prepare names the car's skeleton config, puts the chosen
    /// visualisation under the car and applies the strategies in order.
    /// </summary>
    public class Skeleton : MonoBehaviour
    {
        /// <summary>
        /// Name of the CarCommonConfig asset under Cars/SkeletonsConfigs/.
        /// </summary>
        public string skeletonConfigName;

        [HideInInspector]
        public GameObject visualisationPrefab;

        public void Prepare(PrepareStrategy[] strategies)
        {
            Car car = GetComponentInChildren<Car>(true);
            car.skeletonConfigScriptableObjectName = skeletonConfigName;

            // Without a visualisation the car keeps whatever look its prefab has.
            if (visualisationPrefab != null)
            {
                GameObject visualisation = Instantiate(visualisationPrefab);
                visualisation.transform.SetParent(car.transform, false);
                car.mainRenderer = visualisation.GetComponentInChildren<SkinnedMeshRenderer>(true);
            }

            foreach (PrepareStrategy strategy in strategies)
            {
                strategy.Prepare(car);
            }
        }
    }
}
