/*
 * Sets up a parked NPC car: a random half get alarm and lights, driving lights off, AI input on.
 */
using UnityEngine;

namespace Cars.Skeletons
{
    public class PrepareParkedNPCCar : PrepareStrategy
    {
        public override void Prepare(Car car)
        {
            bool alarm = Random.value > .5f;
            car.lights.enabled = alarm;
            car.carConfig.hasAlarm = alarm;
            car.carConfig.hasDrivingLights = false;
            car.simpleAIInput.enabled = true;
        }
    }
}
