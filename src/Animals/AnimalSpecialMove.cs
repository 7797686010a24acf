/*
 * Runs a scripted special move: the animal is steered to a target spot, then plays a dance or
 * pushup sequence while the camera is driven by script. Special stores the target and sequence,
 * disables player input and the animal camera, and records the starting distance, rotation and a
 * camera point behind the target. FixedUpdate then calls MoveToPosition each physics step until
 * the animal is close enough. At that point StartDance plays the sequence, spawns a sombrero, and
 * starts confetti and sound. The shared progress field drives the approach rotation and camera
 * glide, and later a camera orbit. The dance ends when the animation controller clears isSequence;
 * StopDance then restores control and records the dance in QuestsManager.
 */
using UnityEngine;
using Animals.Animations;
using Common.Managers;
using Common.Managers.Audio;
using Gameplay;
using Gameplay.Audio;
using Maps.Elements;

namespace Animals
{
    public class AnimalSpecialMove : AnimalMonoBehaviour
    {
        /// <summary>
        /// Prefab instantiated under the animal's "sombrero spot" child when the dance starts;
        /// DestroySombrero removes every child of that spot when the dance ends.
        /// </summary>
        public GameObject sombrero;

        /// <summary>
        /// Remaining distance, in world units, at or below which the approach stops and the dance
        /// begins.
        /// </summary>
        private const float MAX_DISTANCE_TO_POSITION = 0.3f;
        private const float CAMERA_DISTANCE = 5f;
        /// <summary>
        /// Used as an absolute world Y for the camera, not an offset from the target, because both
        /// camera paths overwrite y with it.
        /// </summary>
        private const float CAMERA_HEIGHT = 3f;
        
        /// <summary>
        /// Spot the animal walks to and the camera looks at; it must carry a TargetPlaceController,
        /// whose confetti is started and stopped here.
        /// </summary>
        private Transform targetTransform;
        private Quaternion initialRotation;

        private CameraController cameraController;
        private Transform initialCameraTransform;
        private Vector3 cameraBehindPosition;
        private AnimalAnimationController.SpecialSequence sequence;

        private bool isMovingToPosition = false;
        private bool isDancing = false;

        private float initialDistance;
        /// <summary>
        /// Shared 0-to-1 driver. During the approach it is 1 - remaining/initial distance: starting
        /// 10 units away with 4 left gives 0.6. During the dance it is elapsed time divided by
        /// sequenceDuration.
        /// </summary>
        private float progress;

        private float danceStartTime;
        private float sequenceDuration;

        /// <summary>
        /// True from Special until StopDance, covering both the walk and the dance.
        /// </summary>
        public bool IsPlaying()
        {
            return isMovingToPosition || isDancing;
        }
        
        public void Special(AnimalAnimationController.SpecialSequence special, Transform targetTransform)
        {
            sequence = special;
            this.targetTransform = targetTransform;

            // Input stays off until StopDance so player steering cannot fight the velocity that
            // MoveToPosition sets each step.
            animal.playerInput.enabled = false;
            
            isMovingToPosition = true;
            // Baseline for the approach progress; it is measured once here and never updated.
            initialDistance = Vector3.Distance(transform.position, targetTransform.position);
            initialRotation = animal.transform.rotation;
            
            // InitCamera reads targetTransform, so it has to run after the field is assigned
            // above.
            InitCamera();
            progress = 0;
        }

        protected override void Start()
        {
            base.Start();
            isDancing = false;
            // Clears the shared quest flag on start so no dancing state is carried over before any
            // move has run.
            Manager.Get<QuestsManager>().isDancing = false;
        }

        private void FixedUpdate()
        {
            if (isMovingToPosition)
            {
                MoveToPosition();
                MoveCamera();
            } 
            else if (isDancing)
            {
                if (animal.animationController.isSequence)
                {
                    // Progress can pass 1 before the controller ends the sequence, because
                    // sequenceDuration leaves out the final clip; the orbit then simply continues
                    // past one full turn.
                    progress = (Time.time - danceStartTime) / sequenceDuration;
                    MoveCamera();
                }
                else
                {
                    // The controller drops isSequence once it returns to its base animation after
                    // the last sequence node, and that is the only signal that ends the dance.
                    StopDance();
                }
            }
        }

        private void MoveToPosition()
        {
            float distanceToTarget = Vector3.Distance(transform.position, targetTransform.position);
            // Recomputed every step, so the rotation blend and the camera glide track how much of
            // the distance is covered, not how much time has passed.
            progress = 1 - distanceToTarget / initialDistance;
            
            if (distanceToTarget > MAX_DISTANCE_TO_POSITION)
            {
                // move
                var velocity = (targetTransform.position - transform.position).normalized * 3;
                animal.body.velocity = velocity;
                animal.transform.rotation = Quaternion.Lerp(initialRotation, targetTransform.rotation, progress);
            } 
            else 
            {
                // dance
                animal.transform.rotation = targetTransform.rotation;
                // StartDance clears isMovingToPosition, so this branch runs only once per move.
                StartDance();
            }
        }

        private void StopDance()
        {
            DestroySombrero();

            isDancing = false;
            targetTransform.GetComponent<TargetPlaceController>().confettiParticles.Stop();
            Manager.Get<QuestsManager>().isDancing = false;
            // The quest counter increases only when a dance finishes, not when one starts.
            Manager.Get<QuestsManager>().stats.dancesMade++;
            animal.playerInput.enabled = true;
            // Hands the camera back to the animal camera, which InitCamera disabled.
            animal.animalCamera.enabled = true;
        }

        private void StartDance()
        {
            animal.animationController.PlaySpecialSequence(sequence);
            // Must come after PlaySpecialSequence, because the duration is read from the sequence
            // that call builds.
            sequenceDuration = animal.animationController.GetSequenceDuration();

            // If the spot or the prefab is missing, this only logs a message, and the dance still
            // goes on.
            PutSombrero();

            Sound playerSound = new Sound {
                clip = Manager.Get<ClipsManager>().GetClipFor(GameSound.ANIMAL_DANCE),
                mixerGroup = Manager.Get<MixersManager>().playerCarMixerGroup,
                volume = 0.8f,
                panStereoFrom = Sound.EPanStereoFrom.MANUAL,
                volumeFrom = Sound.EVolumeFrom.MANUAL
            };
            playerSound.Play(animal.transform);

            targetTransform.GetComponent<TargetPlaceController>().confettiParticles.Play();
            isMovingToPosition = false;
            isDancing = true;
            // Start time for the dance progress computed in FixedUpdate.
            danceStartTime = Time.time;
            Manager.Get<QuestsManager>().isDancing = true;
        }

        private void PutSombrero()
        {
            Transform sombreroSpot = animal.transform.FindChildRecursively("sombrero spot");
            if (sombreroSpot != null)
            {
                GameObject spawnedSombrero = Instantiate(sombrero);
                if (spawnedSombrero != null)
                {
                    spawnedSombrero.transform.SetParent(sombreroSpot);
                    spawnedSombrero.transform.localPosition = Vector3.zero;
                    spawnedSombrero.transform.localRotation = Quaternion.identity;
                    // Resets the local transform so the hat sits exactly on the spot with the
                    // spot's scale.
                    spawnedSombrero.transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    Debug.Log("Can't spawn sombrero");
                }
            }
            else
            {
                Debug.Log("Can't find sombrero spot");
            }
        }

        private void DestroySombrero()
        {
            Transform sombreroSpot = animal.transform.FindChildRecursively("sombrero spot");
            if (sombreroSpot != null)
            {
                // Destroys every child of the spot, not only the hat spawned by PutSombrero.
                foreach (Transform sombreroObject in sombreroSpot)
                {
                    Destroy(sombreroObject.gameObject);
                }
            }
            else
            {
                Debug.Log("Can't find sombrero spot");
            }
        }

        private void InitCamera()
        {
            animal.animalCamera.enabled = false;

            cameraController = CameraController.get;
            // Transform is a reference, so this reads the camera's live position. Each step's lerp
            // therefore starts from wherever the camera already is, which eases it toward the
            // goal.
            initialCameraTransform = cameraController.transform;
            // A target at the origin facing +Z gives (0, 0, -5), and after the height override
            // below it becomes (0, 3, -5).
            cameraBehindPosition = targetTransform.position - targetTransform.forward * CAMERA_DISTANCE;
            cameraBehindPosition.y = CAMERA_HEIGHT;
        }

        private void MoveCamera()
        {
            if (isMovingToPosition)
            {
                Vector3 currentPosition = Vector3.Lerp(initialCameraTransform.position, cameraBehindPosition, progress);
                cameraController.transform.position = currentPosition;
                cameraController.transform.LookAt(targetTransform);
            } 
            else if (isDancing)
            {
                // Turns the target's backward vector about world up by progress × 360 degrees:
                // progress 0.25 puts the camera 90° around the target, and progress 1 completes a
                // full circle.
                var rotatedVector = Quaternion.AngleAxis(progress * 360, Vector3.up) * -targetTransform.forward;
                var danceCameraPosition = targetTransform.position + rotatedVector.normalized * CAMERA_DISTANCE;
                danceCameraPosition.y = CAMERA_HEIGHT;
                cameraController.transform.position = danceCameraPosition;
                cameraController.transform.LookAt(targetTransform);
            }
        }
    }
}
