using System;
using UnityEngine;

namespace Animals.Upgrades
{
    /// <summary>
    /// Upgrade levels of one animal, whole levels 0 to 3. The physical levels set how the animal
    /// drives; the visual twins set how it looks.
    /// </summary>
    [Serializable]
    public class UpgradesConfig
    {
        [Range(0, 3)]
        public int controlability;
        [Range(0, 3)]
        public int dashMultiplier;
        [Range(0, 3)]
        public int jumpForce;

        [Range(0, 3)]
        public int visualControlability;
        [Range(0, 3)]
        public int visualDashMultiplier;
        [Range(0, 3)]
        public int visualJumpForce;
    }
}
