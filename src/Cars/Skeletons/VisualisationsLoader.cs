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
        /// Choosing among a size's visualisations is still to come; until then none is chosen and
        /// the car keeps its prefab's own look.
        /// </summary>
        public static GameObject GetRandomVisualisation(Size size)
        {
            return null;
        }
    }
}
