using System;

namespace Animals.Skeletons
{
    /// <summary>
    /// The upgradable stats of a skeleton at one end of the upgrade range: the skeleton config
    /// holds one for no upgrades and one for full upgrades.
    /// </summary>
    [Serializable]
    public class SkeletonPhysicsConfiguration
    {
        public float maxSteerAngle = 35;
        public float dashMultiplier = 2;
        public float jumpForce = 10;
    }
}
