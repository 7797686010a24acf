/*
 * Marks a target spot that reacts as the player's animal approaches. The triggers record which
 * player is inside, and each physics step scores how close, how aligned and how slow that player
 * is. The lowest of the three scores sets the pulsing particles' colour and speed. When that score
 * reaches the threshold, the spot is applied once: the pulses are hidden, a UI sound plays and the
 * player's special sequence starts.
 */
using System.Collections.Generic;

namespace Maps.Elements
{
    using System.Linq;
    using Common.Managers;
    using Common.Managers.Audio;
    using Gameplay.Audio;
    using UnityEngine;

    public class TargetPlaceController : MonoBehaviour
    {
        /// <summary>
        /// The weakest of the distance, alignment and stillness scores must reach this value; with
        /// the default maxDistance of 5, the player has to be within 1.25 units.
        /// </summary>
        public const float MIN_FACTOR_TO_APPLY_TARGET_PLACE = 0.75f;

        private const float baseSpeed = 5f;
        private const float carNearSpeed = 0.9f;

        public ParticleSystem confettiParticles;

        private List<Material> childMaterials;

        public ParticleSystem[] pulsingParticleSystem;

        public Animals.Animations.AnimalAnimationController.SpecialSequence special;

        public float textureAnimSpeed = 1f;

        public Color normalColor = Color.grey;

        public Color carNearColor = Color.green;

        public float maxDistance = 5f;

        private Animals.Animal player;

        public bool targetPlaceApplied { get; private set; }

        private void FixedUpdate()
        {
            if (targetPlaceApplied)
            {
                foreach (var system in pulsingParticleSystem)
                {
                    system.startSpeed /= baseSpeed;
                }
            }
            else
            {
                if (player != null && !targetPlaceApplied)
                {
                    var distance = Vector3.Distance(transform.position, player.transform.position);

                    // Maps distance to 1 at the centre and 0 at maxDistance, going negative beyond
                    // that; for example, 2.5 out of 5 gives 0.5.
                    distance = 1 - distance / maxDistance;

                    // The dot product is taken as an absolute value, so facing the same way or the
                    // opposite way both score 1, while a perpendicular heading scores 0.
                    var angle = Mathf.Abs(Vector3.Dot(transform.forward, player.transform.forward));

                    // Lerp clamps its parameter, so a stopped body scores 1, a speed of 1.5 scores
                    // 0.5, and any speed from 3 upward scores 0.
                    var speed = Mathf.Lerp(1f, 0f, player.body.velocity.magnitude / 3f);

                    var factor = Mathf.Min(distance, angle, speed);

                    foreach (var system in pulsingParticleSystem)
                    {
                        system.startColor = Color.Lerp(normalColor, carNearColor, factor);
                        system.startSpeed = Mathf.Lerp(baseSpeed, carNearSpeed, factor);
                    }

                    if (factor >= MIN_FACTOR_TO_APPLY_TARGET_PLACE)
                    {
                        Apply();
                    }
                }
                else
                {
                    foreach (var system in pulsingParticleSystem)
                    {
                        system.startColor = normalColor;
                        system.startSpeed = baseSpeed;
                    }
                }
            }
        }

        private void Apply()
        {
            // This is set first so that FixedUpdate stops evaluating the player, which keeps Apply
            // from running a second time.
            targetPlaceApplied = true;

            foreach (var system in pulsingParticleSystem)
            {
                system.gameObject.SetActive(false);
            }


            new Sound
            {
                clip = Manager.Get<ClipsManager>().GetClipFor(GameSound.PARKING_PLACE_APPLIED),
                mixerGroup = Manager.Get<MixersManager>().uiMixerGroup
            }.Play(null);
            player.Special(special, transform);
        }

        private void OnTriggerEnter(Collider collider)
        {
            var input = collider.GetComponentInParent<Animals.PlayerInput.AnimalPlayerInput>();
            if (input != null)
            {
                // The Animal is read from the object that holds the input component, not from the
                // collider that entered.
                player = input.GetComponent<Animals.Animal>();
            }
        }

        private void OnTriggerExit(Collider collider)
        {
            var input = collider.GetComponentInParent<Animals.PlayerInput.AnimalPlayerInput>();
            if (input != null)
            {
                player = null;
            }
        }
    }
}
