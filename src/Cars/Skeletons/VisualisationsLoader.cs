using UnityEngine;

namespace Cars.Skeletons
{
    /// <summary>
    /// Loads the looks that skeletons put on cars and animals, by size and name, from
    /// Resources under Visualisations/, e.g. Visualisations/SMALL/Fox.
    /// </summary>
    public static class VisualisationsLoader
    {
        private const string VISUALISATIONS_PATH = "Visualisations/";

        public enum Size
        {
            SMALL,
            MEDIUM,
            BIG
        }

        /// <summary>
        /// Null, with a warning, when no such visualisation exists.
        /// </summary>
        public static GameObject GetVisualisation(string name, Size size)
        {
            string path = VISUALISATIONS_PATH + size + "/" + name;
            GameObject visualisation = Resources.Load<GameObject>(path);
            if (visualisation == null)
            {
                Debug.LogWarning("Couldn't find visualisation " + path + "!");
            }
            return visualisation;
        }

        /// <summary>
        /// Any one of the visualisations of that size; null, with a warning, when it has none.
        /// </summary>
        public static GameObject GetRandomVisualisation(Size size)
        {
            GameObject[] visualisations = Resources.LoadAll<GameObject>(VISUALISATIONS_PATH + size);
            if (visualisations.Length == 0)
            {
                Debug.LogWarning("Couldn't find any visualisation of size " + size + "!");
                return null;
            }
            return visualisations[Random.Range(0, visualisations.Length)];
        }
    }
}
