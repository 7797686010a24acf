using Gameplay.QuestTypes;
using UnityEngine;

namespace Maps.Elements
{
    /// <summary>
    /// Marks where a destroyable street element of one kind stands; a quest spawner's elements
    /// count for the destroy-elements quest. On start it puts up its kind's element, the prefab
    /// under Resources at Elements/ plus the kind, e.g. Elements/HYDRANT, as its child.
    /// </summary>
    public class ElementSpawner : MonoBehaviour
    {
        private const string ELEMENTS_PATH = "Elements/";

        public DestroyElementsQuest.Element element;

        [HideInInspector]
        public bool isQuestSpawner;

        /// <summary>
        /// Not in Awake: the scheme sets the kind after Instantiate has woken the spawner.
        /// </summary>
        private void Start()
        {
            GameObject elementGO = Instantiate(Resources.Load<GameObject>(ELEMENTS_PATH + element));
            elementGO.transform.SetParent(transform, false);
        }
    }
}
