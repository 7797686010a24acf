using UnityEngine;

namespace Cars
{
    /* Basic class of monobehaviours that take care of seperate aspects of car gameplay */
    [RequireComponent(typeof(Car))]
    public abstract class CarMonoBehaviour : MonoBehaviour
    {
        protected Car car;
        protected CarCommonConfig skeletonConfig;
        protected CarInstanceConfig carConfig;
	    
        /// <summary>
        /// Caches the car's configs once; subclasses overriding Start must call base.Start before
        /// using car, skeletonConfig or carConfig.
        /// </summary>
        protected virtual void Start ()
        {
            car = GetComponent<Car>();
            skeletonConfig = car.skeletonConfig;
            carConfig = car.carConfig;
        }
    }
}
