using UnityEngine;

namespace Animals.Upgrades
{
    /// <summary>
    /// Marks an animal as one that takes upgrades. The upgrade levels themselves are applied to
    /// its instance config by the skeleton's prepare strategies.
    /// </summary>
    public class AnimalUpgrades : MonoBehaviour
    {
    }
}
