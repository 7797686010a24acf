/*
 * Copies three visual values, visualControlability, visualDashMultiplier and visualJumpForce, from
 * the UpgradesConfig given at construction onto each animal's animalConfig. The config is read
 * each time Prepare runs, so a change made to it later still reaches animals prepared after that.
 */
using Animals.Upgrades;

namespace Animals.Skeletons
{
    /// <summary>
    /// Copies the visual upgrade levels into the animal's instance config.
    /// </summary>
    public class PrepareVisualUpgrades : AnimalPrepareStrategy
    {
        private UpgradesConfig upgrades;

        public PrepareVisualUpgrades(UpgradesConfig upgrades)
        {
            this.upgrades = upgrades;
        }

        public override void Prepare(Animal animal)
        {
            animal.animalConfig.visualControlability = upgrades.visualControlability;
            animal.animalConfig.visualDashMultiplier = upgrades.visualDashMultiplier;
            animal.animalConfig.visualJumpForce = upgrades.visualJumpForce;
        }
    }
}
