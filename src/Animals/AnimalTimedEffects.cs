/*
 * Applies short physics effects to the animal's rigidbody, either a random spin or a brake, for a
 * set time. TryToApplyEffect admits an effect only when the animal is moving at least
 * minVelocityToApply and no effect of the same type is active. It then starts the effect, which
 * stamps its start time and plays a sound. FixedUpdate steps every active effect each physics tick
 * and drops those whose duration has passed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Gameplay.Audio;

namespace Animals {
    
    [RequireComponent(typeof(Animal))]
    public class AnimalTimedEffects : AnimalMonoBehaviour
    {
        public enum EffectType
        {
            ROTATE, SLOW_DOWN
        }

        [Serializable]
        public class Effect
        {
            public EffectType type;
            public float minVelocityToApply = 7.5f;
            public float duration = 1f;
            public float power = 100f;
            public bool lerpDown = true;

            private float startTime;
            private int rotationDirection;

            public void Start(Animal animal)
            {
                startTime = Time.time;
                
                if (type == EffectType.ROTATE)
                {
                    // Picks spin direction -1 or 1 with equal odds, once per start.
                    rotationDirection = UnityEngine.Random.value > 0.5f ? -1 : 1;
                    animal.PlaySound(GameSound.CAR_EFFECT_SLIDE);
                }
                else
                {
                    animal.PlaySound(GameSound.CAR_EFFECT_SLOWDOWN);
                }
            }

            public bool Ended()
            {
                // The effect counts as ended once more than duration seconds have passed since
                // Start.
                return Time.time > startTime + duration;
            }

            public void Update(Animal animal)
            {
                var modifier = 1f;

                if (lerpDown)
                {
                    // With lerpDown the strength fades linearly from 1 to 0 over the duration; for
                    // duration 1, this gives 0.75 at 0.25 s in.
                    modifier = Mathf.Clamp(1 - (Time.time - startTime) / duration, 0f, 1f);
                }

                modifier *= power;

                if (type == EffectType.ROTATE)
                {
                    animal.body.AddTorque(Vector3.up * rotationDirection * power * modifier);
                }
                else if (type == EffectType.SLOW_DOWN)
                {
                    // The force points against the current velocity and grows with speed, so it
                    // brakes harder the faster the animal moves.
                    animal.body.AddForce(-animal.body.velocity * power * modifier);
                }
            }
        }

        private List<Effect> currentEffects = new List<Effect>();

        private void FixedUpdate()
        {
            if (currentEffects.Count > 0)
            {
                // i advances only when nothing was removed, so the entry that shifts into slot i
                // after RemoveAt is still processed this tick.
                for (int i = 0; i < currentEffects.Count;)
                {
                    if (currentEffects[i].Ended())
                    {
                        currentEffects.RemoveAt(i);
                    }
                    else
                    {
                        currentEffects[i].Update(animal);
                        i++;
                    }
                }
            }
        }

        public void TryToApplyEffect(Effect effect)
        {
            Debug.Log("trying to apply effect: " + effect.type);

            // Effects are ignored while the animal moves slower than the effect's own threshold.
            if (animal.velocityMagnitude < effect.minVelocityToApply)
            {
                return; // too slow
            }

            // Only one effect per type can be active; a second one of the same type is dropped
            // rather than restarting the timer.
            foreach (var currentEffect in currentEffects)
            {
                if (currentEffect.type == effect.type)
                {
                    return;
                }
            }
        
            currentEffects.Add(effect);
            effect.Start(animal);
        }
    }
}
