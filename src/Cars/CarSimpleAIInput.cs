/*
 * Moves an NPC car with direct rigidbody forces until it takes damage. Start activates the child
 * SimplifiedPhysicsParent found in Awake, lowers the angular drag and plays the engine sound for
 * moving cars. Each physics step checks damage first, then pushes the car toward desiredVelocity
 * along a steering path timed by a curve. Once damage exceeds the starting level, the component
 * disables itself and restores the drag.
 */
using System;
using UnityEngine;

namespace Cars
{
    public class CarSimpleAIInput : CarMonoBehaviour
    {
        /// <summary>
        /// The default curve is flat zero, so the car drives straight.
        /// </summary>
        public AnimationCurve steeringCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 0.0f);

        public float brakesPower = 0.5f;

        public Vector3 leftBlockRaycastOriginOffset = new Vector3(-0.75f, 0.5f, 1.5f);
        public LayerMask blockRaycastMask;
        public float blockRaycastLength = 10.0f;

        public float desiredVelocity; // m/s

        private float startTime;
        private GameObject simplifiedPhysicsParentGO;
        private float baseAngularDrag;

        public bool isCarParked
        {
            get { return desiredVelocity == 0.0f; }
        }

        private void Awake()
        {
            var physicsParent = transform.FindChild("SimplifiedPhysicsParent");
            if (physicsParent != null)
                simplifiedPhysicsParentGO = physicsParent.gameObject;
        }

        protected override void Start()
        {
            base.Start();

            startTime = Time.time;

            simplifiedPhysicsParentGO.SetActive(true);
            car.body.angularVelocity = Vector3.zero;
            baseAngularDrag = car.body.angularDrag;
            car.body.angularDrag = 0.1f;

            if (!isCarParked)
                car.PlayEngineSound(1.0f);
        }

        void FixedUpdate()
        {
            CheckEndCondition();
            UpdateSimplifiedCarPhysics();
        }

        private void UpdateSimplifiedCarPhysics()
        {
            if (desiredVelocity == 0)
                return;

            var carVelocity = car.body.velocity;
            var carSpeed = carVelocity.magnitude;
            // The clamp keeps the push at full strength until the car is within 1 m/s of the
            // target: desired 10 at speed 8.5 gives 1, and at speed 9.7 gives 0.3.
            float velocityError = Mathf.Clamp (desiredVelocity - carSpeed, -1.0f, 1.0f);
            float timeElapsed = Time.time - startTime;
            var steering = steeringCurve.Evaluate(timeElapsed);

            float steerAngle = GetSteeringAngle(steering);
            // The unclamped lerp tilts the push from forward toward doubled right; a 45° steer
            // angle gives half of forward plus one full right.
            var desiredForceVector = velocityError * Vector3.LerpUnclamped(
                                              car.transform.forward,
                                              car.transform.right * 2,
                                              steerAngle / 90.0f);
            desiredForceVector = new Vector3((float)Math.Round(desiredForceVector.x, 1), desiredForceVector.y, (float)Math.Round(desiredForceVector.z, 1));

            car.body.AddForce(desiredForceVector * 25000, ForceMode.Force);
            // Yaw is set directly from the steer angle and the speed: 10° at 10 m/s with a 0.02 s
            // step gives 0.2. Roll is zeroed and pitch shrinks by 10% each step.
            car.body.angularVelocity = new Vector3(car.body.angularVelocity.x * 0.9f, steerAngle * carSpeed * Time.fixedDeltaTime * 0.1f, 0);
        }

        float GetSteeringAngle(float input)
        {
            return input * skeletonConfig.steerMultiplierPerSpeed.Evaluate(car.body.velocity.magnitude) * carConfig.maxSteerAngle;
        }

        private void CheckEndCondition()
        {
            if (car.damages.wholeCarPercentageDamages > carConfig.startingDamages)
            {
                enabled = false;
                car.body.angularDrag = baseAngularDrag;
                car.StopEngineSound();
            }
        }
    }
}
