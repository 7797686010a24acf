/*
 * Sets a car's starting damage, which CarDamages applies the next time it builds its quadrants.
 */
using UnityEngine;

namespace Cars.Skeletons
{
    public class PrepareDamagedCar : PrepareStrategy
    {
        private float startingDamages;

        public PrepareDamagedCar(float startingDamages)
        {
            this.startingDamages = startingDamages;
        }

        public override void Prepare(Car car)
        {
            car.carConfig.startingDamages = startingDamages;
        }
    }
}
