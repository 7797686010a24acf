using Animals.Upgrades;
using UnityEngine;

namespace Animals.Skeletons
{
    /// <summary>
    /// Sets the instance config's steering, dash and jump between the skeleton's worst and best
    /// physics configs by upgrade level: level 0 gives the worst, 3 the best, 1 a third of the way.
    /// </summary>
    public class PreparePhysicalUpgrades : AnimalPrepareStrategy
    {
        private const float MAX_LEVEL = 3f;

        private UpgradesConfig upgrades;

        public PreparePhysicalUpgrades(UpgradesConfig upgrades)
        {
            this.upgrades = upgrades;
        }

        public override void Prepare(Animal animal)
        {
            AnimalCommonConfig skeletonConfig = animal.skeletonConfig;
            // Without a skeleton config the inspector values stay.
            if (skeletonConfig == null || skeletonConfig.worstPhysicsConfig == null || skeletonConfig.bestPhysicsConfig == null)
            {
                return;
            }

            SkeletonPhysicsConfiguration worst = skeletonConfig.worstPhysicsConfig;
            SkeletonPhysicsConfiguration best = skeletonConfig.bestPhysicsConfig;

            animal.animalConfig.maxSteerAngle = Mathf.Lerp(worst.maxSteerAngle, best.maxSteerAngle, upgrades.controlability / MAX_LEVEL);
            animal.animalConfig.dashMultiplier = Mathf.Lerp(worst.dashMultiplier, best.dashMultiplier, upgrades.dashMultiplier / MAX_LEVEL);
            animal.animalConfig.jumpForce = Mathf.Lerp(worst.jumpForce, best.jumpForce, upgrades.jumpForce / MAX_LEVEL);
        }
    }
}
