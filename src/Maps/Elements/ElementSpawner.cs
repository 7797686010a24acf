using Gameplay.QuestTypes;
using UnityEngine;

namespace Maps.Elements
{
    /// <summary>
    /// Marks where a destroyable street element of one kind stands; a quest spawner's elements
    /// count for the destroy-elements quest. Spawning the element is still to come.
    /// </summary>
    public class ElementSpawner : MonoBehaviour
    {
        public DestroyElementsQuest.Element element;

        [HideInInspector]
        public bool isQuestSpawner;
    }
}
