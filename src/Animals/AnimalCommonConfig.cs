/*
 * Inspector-serialized settings for animals: AnimalCommonConfig holds the values shared by a
 * skeleton type and is loaded by name, while AnimalInstanceConfig holds the per-animal tuning set
 * on each Animal.
 */
using UnityEngine;

using Animals.Skeletons;
using Animals.Camera;
using Animals.Animations;

namespace Animals {
    [System.Serializable]
    public class AnimalCommonConfig {

        [Header("Base")]
        public float dragCoefficent = 1;
        public Vector3 centerOfMass;

        [Header("Dash")]
        public float minimumDashSpeed = 20;
        public float maximumDashSpeed = 60;
        public float afterDashVelocityMultiplier = 0.5f;
        public float afterDashRechargeCooldown = 0.5f;
        /// <summary>
        /// Size of the dash meter; while dashing it fills at dashCooldown / dashDuration per
        /// second, so with 5 and 2 a dash lasts 2 seconds.
        /// </summary>
        public float dashCooldown = 5;
        public float dashDuration = 2;
        public float dashSteerMultiplier = 0.25f;

        [Header("Input")]
        public float runForce = 10;
        public float maxSpeed = 20;
        public float velocityReductionMultiplierWhenTurning = 0.2f;
        /// <summary>
        /// Evaluated with the raw speed; the default curve maps speed 0 to pitch 0.1 and speed 1 to
        /// pitch 2.
        /// </summary>
        public AnimationCurve velocityToEnginePitch = AnimationCurve.Linear(0, 0.1f, 1, 2);
        /// <summary>
        /// Largest z tilt in degrees that the turn tilt in Animal may add to the visual model.
        /// </summary>
        public float turnVisualRotationMax = 20f;
        public float turnVisualRotationSpeed = 2;
        public float turnVisualRotationReturnSpeed = 0.85f;

        [Header("Flames")]
        public GameObject skidmarkPrefab;

        [Header("Upgrades")]
        public SkeletonPhysicsConfiguration worstPhysicsConfig;
        public SkeletonPhysicsConfiguration bestPhysicsConfig;

        public LayerMask cameraRaycastLayerMask;
        [Header("Camera")]
        public Vector3 startingPositionOffset = Vector3.right * 3;
        public Vector3 startingPositionLookAtOffset = Vector3.up;
        public float cameraPreviewDuration = 1;
        public float cameraPreviewSpeed = 1;
        public float cameraSpeedManual = 25;
        public float cameraSpeedFactored = 25;
        public SpeedFactoredParamsCameraEffectConfig speedFactoredParams;
        public ManualParamsEffectConfig manualParams;
        public SpeedShakeEffectConfig speedShake;
        public float minHitForceToShake = 800;
        public float maxHitForce = 4000;

        [Header("Animations")]
        public AnimationNode[] animations;
        public string initialAnimationClipName;
    }

    [System.Serializable]
    public class AnimalInstanceConfig { 

        /// <summary>
        /// The Range attributes limit these values to 0 through 3 in the inspector.
        /// </summary>
        [Header("Upgrades")]
        [Range(0, 3)]
        public int visualControlability;
        [Range(0, 3)]
        public int visualDashMultiplier;
        [Range(0, 3)]
        public int visualJumpForce;

        [Header("Base")]
        public float baseMotorPower = 1;
        public float baseBrakesPower = 1;

        [Header("Dash")]
        public float dashMultiplier = 2;

        [Header("Jump")]
        public float jumpForce = 10;

        [Header("Input")]
        public float maxSteerAngle = 35;
    }
}
