/*
 * Fades a dash audio source in while the animal dashes and out when it stops. Each physics step it
 * notes dash start and end, targets a volume taken from a curve over dash time or zero, eases
 * toward it, and starts or stops the source around a small volume threshold.
 */
using Gameplay.Audio;
using Common.Managers;
using Common.Managers.Audio;
using UnityEngine;

namespace Animals {
    public class AnimalDashingSoundBehaviour : AnimalMonoBehaviour {
        public AudioSource dashSource;
        /// <summary>
        /// Default curve rises from silence to full volume over the first 3 seconds of a dash.
        /// </summary>
        public AnimationCurve dashVolumePerTime = AnimationCurve.EaseInOut(0, 0, 3, 1);
        /// <summary>
        /// Fraction of the remaining gap closed per physics step; 0.5 halves the distance to the
        /// target each step.
        /// </summary>
        public float fadeSpeed = 0.5f;
        private bool sourceActive = false;
        private float destVolume;
        private float dashStartTime;

        void FixedUpdate() {
            if (animal.isDashing && sourceActive == false) {
                StartSource();
            } else if (animal.isDashing == false && sourceActive) {
                StopSource();
            }

            UpdateSourceVolume();
        }

        void StartSource() {
            sourceActive = true;
            // Dash time is measured from here for the volume curve.
            dashStartTime = Time.time;
        }

        void StopSource() {
            sourceActive = false;
        }

        void UpdateSourceVolume() {
            if (sourceActive) {
                destVolume = dashVolumePerTime.Evaluate(Time.time - dashStartTime);
            } else {
                destVolume = 0;
            }

            dashSource.volume = Mathf.Lerp(dashSource.volume, destVolume, fadeSpeed);
            // The source is stopped below 0.01 and started above it, so it does not play while
            // inaudible.
            if (dashSource.volume < 0.01f && dashSource.isPlaying) {
                dashSource.Stop();
            }
            if (dashSource.volume > 0.01f && !dashSource.isPlaying) {
                dashSource.Play();
            }
        }
    }
}
