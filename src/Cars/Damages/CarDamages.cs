/*
 * Tracks collision damage on a car as four quadrants, each a DamagesInfo that deforms the shared
 * mesh and shades its material. Start builds the quadrants after the base class fetches the car
 * and its configs, then lets collisions count. A qualifying hit puts most damage on the struck
 * quadrant and some on the rest. The four are then averaged into wholeCarPercentageDamages, which
 * drives particle stages that may explode the car.
 */
using UnityEngine;
using System;
using Gameplay.Audio;

namespace Cars.Damages
{
    public class CarDamages : CarMonoBehaviour
    {
        [Serializable]
        public class DamageEffectConfig
        {
            /// <summary>
            /// Stage entry point, compared against the averaged quadrant damage, which stays within
            /// 0 to 1.
            /// </summary>
            public float damagesTreshold;
            public DamageParticles effect = new DamageParticles();
        }

        private ParticleSystem[] spawnedParticles;
        public float wholeCarPercentageDamages { get; private set; }
        public Transform effectsParent;

        private DamagesInfo[] damageInfos;

        private DamagesInfo blDamageInfo;
        private DamagesInfo brDamageInfo;
        private DamagesInfo rlDamageInfo;
        private DamagesInfo rrDamageInfo;

        private bool initialized = false;
        /// <summary>
        /// Index of the effect stage shown; -1 means no stage reached yet.
        /// </summary>
        private int currentEffectIndex = -1;

        /// <summary>
        /// Any sign pair not matched above, including a zero on either axis, falls through to
        /// rrDamageInfo.
        /// </summary>
        public float GetDamagesFor(float hSign, float vSign)
        {
            if (vSign < 0 && hSign < 0) return blDamageInfo.damages;
            if (vSign < 0 && hSign > 0) return brDamageInfo.damages;
            if (vSign > 0 && hSign < 0) return rlDamageInfo.damages;
            return rrDamageInfo.damages;
        }

        protected override void Start()
        {
            base.Start();

            // Reads skeletonConfig and carConfig, so it must follow base.Start, which sets them.
            ConstructDamagesInfo();

            initialized = true;
        }

        /// <summary>
        /// Also works as a reset: removes particle objects from earlier runs, returns to no stage
        /// and rebuilds all four quadrants at carConfig.startingDamages.
        /// </summary>
        public void ConstructDamagesInfo()
        {
            if (spawnedParticles != null)
            {
                foreach (ParticleSystem particleSystem in spawnedParticles)
                {
                    if (particleSystem != null && particleSystem.gameObject != null)
                    {
                        Destroy(particleSystem.gameObject);
                    }
                }
            }

            currentEffectIndex = -1;
            spawnedParticles = new ParticleSystem[skeletonConfig.effectsConfigs.Length];

            damageInfos = new DamagesInfo[4];
            // The string selects the material whose name contains it and, minus one, the blend
            // shape; the numbers are the quadrant's horizontal and vertical signs.
            damageInfos[0] = rlDamageInfo = new DamagesInfo(car.mainRenderer, "1", -1, 1, skeletonConfig.damageVisualFactor);
            damageInfos[1] = rrDamageInfo = new DamagesInfo(car.mainRenderer, "2", 1, 1, skeletonConfig.damageVisualFactor);
            damageInfos[2] = blDamageInfo = new DamagesInfo(car.mainRenderer, "3", -1, -1, skeletonConfig.damageVisualFactor);
            damageInfos[3] = brDamageInfo = new DamagesInfo(car.mainRenderer, "4", 1, -1, skeletonConfig.damageVisualFactor);

            // Assigning damages runs the DamagesInfo setter, so the mesh shows the starting damage
            // at once.
            foreach(var damageInfo in damageInfos)
            {
                damageInfo.damages = carConfig.startingDamages;
            }

            wholeCarPercentageDamages = carConfig.startingDamages;
        }

        void OnCollisionEnter(Collision collision)
        {
            if (!initialized) return;
            if (!GameObjectDealsDamage(collision.gameObject)) return;
            
            // Relative speeds up to 2 do nothing; a hit at 12 passes 10 on.
            float safeVelocityThreshold = 2;
            float hitVelocity = collision.relativeVelocity.magnitude - safeVelocityThreshold;

            if (hitVelocity < 0) return;
            // Quadrants cap at 0.99 outside Explode, so this average means all are capped or the
            // car has exploded.
            if (wholeCarPercentageDamages >= 0.99f) return;

            ApplyDamages(hitVelocity, collision);
        }

        private bool GameObjectDealsDamage(GameObject other)
        {
            return other.tag != "Not Dealing Damage";
        }

        void ApplyDamages(float damages, Collision collision)
        {
            // Example: hitVelocity 10 with lifeMultiplier 1 gives 0.5; a multiplier of 2 gives
            // 0.25.
            float increaseDamagesBy = (damages / 20) / carConfig.lifeMultiplier;

            // The first else belongs to the inner if, so above 0.2 the sound depends on whether
            // the struck collider is on the Car layer.
            if (increaseDamagesBy > 0.2f)
                if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Car"))
                    car.PlaySound(GameSound.CAR_HIT_ANOTHER_CAR);
                else
                    car.PlaySound(GameSound.CAR_HIT_SOMETHING_HARD);
            else
                car.PlaySound(GameSound.CAR_HIT_SOMETHING_LIGHT);

            Vector3 impactPosition = collision.contacts[0].point;

            DamagesInfo closestMeshDamageInfo = GetDamageInfoForLocalPosition(transform.InverseTransformPoint(impactPosition));
            // The struck quadrant takes 70% and each other quadrant 10%, so 0.5 becomes 0.35 and
            // 0.05 each, before clamping.
            closestMeshDamageInfo.PutDamages(increaseDamagesBy*0.7f);

            foreach (DamagesInfo damageInfo in damageInfos)
            {
                if(damageInfo!=closestMeshDamageInfo)
                    damageInfo.PutDamages(increaseDamagesBy * 0.1f);
            }

            RecalculateWholeCarPercentageDamages();
            UpdateDamageEffects();
        }

        private DamagesInfo GetDamageInfoForLocalPosition(Vector3 point)
        {
            // Mathf.Sign returns 1 for zero, so every local point matches one of the four sign
            // pairs.
            float hSign = Mathf.Sign(point.x);
            float vSign = Mathf.Sign(point.z);
            foreach(DamagesInfo damageInfo in damageInfos)
            {
                if (hSign == damageInfo.hSign && vSign==damageInfo.vSign)
                {
                    return damageInfo;
                }
            }

            return null;
        }

        private void RecalculateWholeCarPercentageDamages()
        {
            wholeCarPercentageDamages = (damageInfos[0].damages + damageInfos[1].damages + damageInfos[2].damages + damageInfos[3].damages)/4;
        }

        private void UpdateDamageEffects()
        {
            int lastEffectIndex = currentEffectIndex;

            // Keeps the last index whose threshold is met, the highest stage when thresholds
            // ascend; if none is met the previous index stays.
            for(int i = 0; i<skeletonConfig.effectsConfigs.Length; i++)
            {
                if (wholeCarPercentageDamages >= skeletonConfig.effectsConfigs[i].damagesTreshold)
                {
                    currentEffectIndex = i;
                }
            }

            if (currentEffectIndex < 0) return;

            ParticleSystem activeParticleSystem = spawnedParticles[currentEffectIndex];
            DamageEffectConfig damageEffectConfig = skeletonConfig.effectsConfigs[currentEffectIndex];

            // A new instance spawns only when the stage index rises; otherwise only the factor
            // below is refreshed.
            if (lastEffectIndex < currentEffectIndex)
            {// if damages increased
              if (lastEffectIndex >= 0)
              {
                ParticleSystem previousActiveParticleSystem = spawnedParticles[lastEffectIndex];  
                skeletonConfig.effectsConfigs[lastEffectIndex].effect.Despawn(previousActiveParticleSystem);
              }

              activeParticleSystem = spawnedParticles[currentEffectIndex] = damageEffectConfig.effect.Spawn(effectsParent);
              
              // Explode raises every quadrant to 1 without re-entering this method, so the lines
              // below still use this stage.
              if (damageEffectConfig.effect.explodesCar)
                  Explode();
            }

            float currentTreshold = damageEffectConfig.damagesTreshold;
            float nextTreshold = 1;
            if(currentEffectIndex < skeletonConfig.effectsConfigs.Length - 1)
            {
                nextTreshold = skeletonConfig.effectsConfigs[currentEffectIndex + 1].damagesTreshold;
            }

            // Progress within the stage: thresholds 0.3 and 0.6 with damage 0.45 give 0.15 / 0.3 =
            // 0.5; the last stage runs up to 1.
            float effectFactor = (wholeCarPercentageDamages - currentTreshold) / (nextTreshold - currentTreshold);
            damageEffectConfig.effect.ApplyFactor(activeParticleSystem, effectFactor);
        }

        public void Explode()
        {
            foreach (DamagesInfo damageInfo in damageInfos)
            {
                // allowDestroy lifts the cap to 1, so the average reaches 1 and later hits fail
                // the 0.99 check.
                damageInfo.PutDamages(1, true);
            }

            RecalculateWholeCarPercentageDamages();
            car.ExplodeEffect();
            car.PlaySound(GameSound.CAR_EXPLODE);
        }
    }
}
