using UnityEngine;
using Cars.Damages;
using Cars.Skeletons;
using Common.Managers;
using Common.Managers.Audio;
using Gameplay.Audio;

namespace Cars
{
    /// <summary>
    /// A car of the city. Its parts (body, damages, lights, AI input) are components on the same
    /// object, looked up on first use.
    /// </summary>
    public class Car : MonoBehaviour
    {
        [HideInInspector]
        public string skeletonConfigScriptableObjectName;
        private CarCommonConfig loadedSkeletonConfig;
        /// <summary>
        /// Looked up by name on first read and cached after that, as Animal does.
        /// </summary>
        public CarCommonConfig skeletonConfig
        {
            get
            {
                if (loadedSkeletonConfig == null)
                {
                    loadedSkeletonConfig = Singleton<CarCommonConfigLoader>.get.GetConfig(skeletonConfigScriptableObjectName);
                }
                return loadedSkeletonConfig;
            }
        }

        public CarInstanceConfig carConfig = new CarInstanceConfig();

        [HideInInspector]
        public SkinnedMeshRenderer mainRenderer;

        private Rigidbody foundBody;
        public Rigidbody body
        {
            get
            {
                if (foundBody == null)
                    foundBody = GetComponent<Rigidbody>();
                return foundBody;
            }
        }

        private CarDamages foundDamages;
        public CarDamages damages
        {
            get
            {
                if (foundDamages == null)
                    foundDamages = GetComponent<CarDamages>();
                return foundDamages;
            }
        }

        private CarLights foundLights;
        public CarLights lights
        {
            get
            {
                if (foundLights == null)
                    foundLights = GetComponent<CarLights>();
                return foundLights;
            }
        }

        private CarSimpleAIInput foundSimpleAIInput;
        public CarSimpleAIInput simpleAIInput
        {
            get
            {
                if (foundSimpleAIInput == null)
                    foundSimpleAIInput = GetComponent<CarSimpleAIInput>();
                return foundSimpleAIInput;
            }
        }

        /// <summary>
        /// A car placed with its look already under it finds its renderer here; a skeleton that
        /// adds the look later sets it itself.
        /// </summary>
        private void Awake()
        {
            if (mainRenderer == null)
                mainRenderer = GetComponentInChildren<SkinnedMeshRenderer>(true);
        }

        /// <summary>
        /// Parked cars have no body until they are made to drive.
        /// </summary>
        public void AddRigidbody()
        {
            if (body == null)
                foundBody = gameObject.AddComponent<Rigidbody>();
        }

        public void Despawn()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// The AI stops driving and the car moves to the falling layer; the hole pulls it in.
        /// </summary>
        public void EnteredHole()
        {
            if (simpleAIInput != null)
                simpleAIInput.enabled = false;
            StopEngineSound();
            SetLayerRecursively(transform, LayerMask.NameToLayer("Car Falling Into Hole"));
        }

        private void SetLayerRecursively(Transform parent, int layer)
        {
            parent.gameObject.layer = layer;
            foreach (Transform child in parent)
            {
                SetLayerRecursively(child, layer);
            }
        }

        /// <summary>
        /// Called when the damages blow the car up, which already show it and play its sound: the
        /// car stops driving and its engine stops.
        /// </summary>
        public void ExplodeEffect()
        {
            if (simpleAIInput != null)
                simpleAIInput.enabled = false;
            StopEngineSound();
        }

        // ********** AUDIO

        public void PlaySound(GameSound gameSound)
        {
            // A one-shot sound positioned at this car, routed to the car mixer.
            Sound sound = new Sound
            {
                clip = Manager.Get<ClipsManager>().GetClipFor(gameSound),
                mixerGroup = Manager.Get<MixersManager>().carMixerGroup,
                volumeFrom = Sound.EVolumeFrom.POSITION,
                panStereoFrom = Sound.EPanStereoFrom.POSITION
            };

            sound.Play(transform);
        }

        private AudioSource foundEngineSource;
        /// <summary>
        /// Created on first use, reusing an AudioSource already on the car: a looping, fully
        /// positional engine on the car mixer.
        /// </summary>
        private AudioSource engineSource
        {
            get
            {
                if (foundEngineSource == null)
                {
                    foundEngineSource = GetComponent<AudioSource>();
                    if (foundEngineSource == null)
                        foundEngineSource = gameObject.AddComponent<AudioSource>();

                    foundEngineSource.clip = Manager.Get<ClipsManager>().GetClipFor(GameSound.CAR_ENGINE);
                    foundEngineSource.loop = true;
                    foundEngineSource.playOnAwake = false;
                    foundEngineSource.spatialBlend = 1;
                    foundEngineSource.outputAudioMixerGroup = Manager.Get<MixersManager>().carMixerGroup;
                }
                return foundEngineSource;
            }
        }

        public void PlayEngineSound(float pitch = 1)
        {
            // Play only when stopped, so a running loop is not restarted.
            if (engineSource.isPlaying == false)
                engineSource.Play();

            engineSource.pitch = pitch;
        }

        /// <summary>
        /// A car whose engine never ran has nothing to stop.
        /// </summary>
        public void StopEngineSound()
        {
            if (foundEngineSource != null)
                foundEngineSource.Stop();
        }
    }
}
