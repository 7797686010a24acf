/*
 * Sets a car up as traffic: steady driving lights, no alarm, a rigidbody, and the simplified AI
 * input enabled.
 */
using UnityEngine;

namespace Cars.Skeletons
{
    public class PrepareTrafficNPCCar : PrepareStrategy
    {
        public override void Prepare(Car car)
        {
            car.lights.enabled = true;

            car.carConfig.hasAlarm = false;
            car.carConfig.hasDrivingLights = true;

            car.AddRigidbody();
            car.simpleAIInput.enabled = true;
        }
    }
}
