/*
 * Central component of an animal vehicle: it lazily finds and caches its sibling components and
 * its shared skeleton config, tracks ground contact through trigger callbacks, and records speed
 * each physics step. The other Animal behaviours read isGrounded, isDashing and velocityMagnitude
 * from here. For the player animal it also tilts the visual model while turning and drives a
 * looping engine sound whose pitch follows speed. Respawn, EnteredHole and Despawn switch input
 * and collision layers, and SetLayer applies a layer to the whole hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;
using Animals.Upgrades;
using Animals.PlayerInput;
using Animals.Camera;
using Animals.Animations;
using Animals.Skeletons;
using Common.Managers.Audio;

namespace Animals {
    [RequireComponent(typeof(AnimalUpgrades))] 
    public class Animal : MonoBehaviour {
        /// <summary>
        /// Set to true when AnimalInput starts a dash and back to false when the dash meter fills;
        /// the flame, dash-sound and input behaviours read it each physics step.
        /// </summary>
        public bool isDashing = false;

        public bool isPlayer { get; private set; }
        public bool isGrounded { get; private set; }
        public float velocityMagnitude { get; private set; }

        [HideInInspector]
        public Transform visualisation;

        [HideInInspector]
        public string skeletonConfigScriptableObjectName;
        private AnimalCommonConfig loadedSkeletonConfig;
        /// <summary>
        /// Looked up by skeletonConfigScriptableObjectName through the singleton loader on first
        /// access, then cached; a null result is requested again on the next access.
        /// </summary>
        public AnimalCommonConfig skeletonConfig { get {
                if(loadedSkeletonConfig == null) {
                    loadedSkeletonConfig = Singleton<AnimalCommonConfigLoader>.get.GetConfig( skeletonConfigScriptableObjectName );
                }
                return loadedSkeletonConfig;
            }
        }
        public AnimalInstanceConfig animalConfig;
        [HideInInspector]
        public SkinnedMeshRenderer mainRenderer;

        private Rigidbody foundBody = null;
        /// <summary>
        /// This getter and the getters below call GetComponent only while the cached value is null,
        /// so a missing component is searched for again on every access.
        /// </summary>
        public Rigidbody body { get {
                if(foundBody == null)
                    foundBody = GetComponent<Rigidbody>();
                return foundBody;
            }
        }

        private AnimalUpgrades foundUpgrades = null;
        public AnimalUpgrades upgrades { get {
                if(foundUpgrades == null)
                    foundUpgrades = GetComponent<AnimalUpgrades>();
                return foundUpgrades;
            } }


        private AnimalCamera foundAnimalCamera = null;
        public AnimalCamera animalCamera {  get {
                if(foundAnimalCamera == null)
                    foundAnimalCamera = GetComponent<AnimalCamera>();
                return foundAnimalCamera;
            } }

        private AnimalPlayerInput foundPlayerInput = null;
        public AnimalPlayerInput playerInput { get {
                if(foundPlayerInput == null)
                    foundPlayerInput = GetComponent<AnimalPlayerInput>();
                return foundPlayerInput;
            } }

        private AnimalAnimationController foundAnimationController = null;
        public AnimalAnimationController animationController { get {
                if(foundAnimationController == null)
                    foundAnimationController = GetComponent<AnimalAnimationController>();
                return foundAnimationController;
            } }

        private AnimalSpecialMove foundAnimalSpecialMove;
        public AnimalSpecialMove animalSpecialMove { get {
                if(foundAnimalSpecialMove == null)
                    foundAnimalSpecialMove = GetComponent<AnimalSpecialMove>();
                return foundAnimalSpecialMove;
            } }

        /// <summary>
        /// Built once by the first SetLayer call, so transforms added to the hierarchy afterwards
        /// are not relabelled by later calls.
        /// </summary>
        private List<Transform> baseAndChildrenTransforms;

        /// <summary>
        /// Any trigger contact counts as ground; an exit clears the flag even if another trigger
        /// still overlaps, but OnTriggerStay sets it again on the next physics step.
        /// </summary>
        void OnTriggerEnter(Collider other) {
            isGrounded = true;
        }

        void OnTriggerExit(Collider other) {
            isGrounded = false;
        }

        void OnTriggerStay(Collider other) {
            isGrounded = true;
        }

        /// <summary>
        /// Whether this animal is the player is read once, from whether its AnimalPlayerInput is
        /// enabled at Start.
        /// </summary>
        void Start() {
            body.centerOfMass = skeletonConfig.centerOfMass;
            
            isPlayer = playerInput.enabled;
            if( isPlayer ) {
                SetLayer( LayerMask.NameToLayer("Player Car") );
            }
        }

        /// <summary>
        /// Engine sound and the visual tilt run only for the player, and only while grounded and no
        /// special move is playing; otherwise the engine is stopped.
        /// </summary>
        void FixedUpdate() {
            velocityMagnitude = body.velocity.magnitude;
            
            if( isPlayer ) {
                if( isGrounded == true && animalSpecialMove.IsPlaying() == false ) {

                    UpdateFakeVisualisationRotation();

                    float pitch = skeletonConfig.velocityToEnginePitch.Evaluate( velocityMagnitude );
                    PlayEngineSound(pitch);

                } else {
                    StopEngineSound();
                }
        
            }
                
        }

        /// <summary>
        /// Tilts the visual model about its local z axis while yawing faster than 0.5 rad/s above
        /// speed 5, and eases it back to level otherwise. With angularVelocity.y 2,
        /// turnVisualRotationSpeed 2 and a 0.02 s step it rotates -0.08 degrees per step, stopping
        /// once the tilt reaches turnVisualRotationMax. When returning from a tilt of 10 with
        /// return speed 0.85, the step is -10 * 0.85 * 0.02 = -0.17 degrees.
        /// </summary>
        void UpdateFakeVisualisationRotation() {
            Vector3 angularVelocity = this.body.angularVelocity;
            
            if( Mathf.Abs( angularVelocity.y ) > 0.5f && velocityMagnitude > 5 ) {
                
                Vector3 eulerRotation = visualisation.localEulerAngles;
                if( Mathf.Abs( Mathf.DeltaAngle(eulerRotation.z, 0) ) < skeletonConfig.turnVisualRotationMax )
                    visualisation.Rotate( 0, 0, -body.angularVelocity.y * skeletonConfig.turnVisualRotationSpeed * Time.fixedDeltaTime, Space.Self );

            } else {
                visualisation.Rotate( 0, 0, Mathf.DeltaAngle( visualisation.localEulerAngles.z, 0 ) * skeletonConfig.turnVisualRotationReturnSpeed * Time.fixedDeltaTime, Space.Self );
            }

        }

        void OnGUI() {
        }

        /// <summary>
        /// Restores player control and the player layer that EnteredHole switched away.
        /// </summary>
        public void Respawn() {
            playerInput.enabled = true;
            SetLayer( LayerMask.NameToLayer("Player Car") );
        }

        /// <summary>
        /// The player animal is never destroyed here; every other animal is.
        /// </summary>
        public void Despawn(){
            if(isPlayer)
                return;

            Destroy(gameObject);
        }

        /// <summary>
        /// Disables player input and moves the whole hierarchy to the falling layer.
        /// </summary>
        public void EnteredHole() {
            playerInput.enabled = false;
            SetLayer( LayerMask.NameToLayer("Car Falling Into Hole") );
        }

        public void Special( AnimalAnimationController.SpecialSequence special, Transform targetTransform ) {

            animalSpecialMove.Special(special, targetTransform);

        }

        /// <summary>
        /// Applies the layer to this object and every descendant, using the cached transform list.
        /// </summary>
        public void SetLayer( int layer ) {
            if( baseAndChildrenTransforms == null || baseAndChildrenTransforms.Count == 0 ){
                baseAndChildrenTransforms = new List<Transform>();
                RegisterTransformsRecursively( transform, baseAndChildrenTransforms );
            }

            for( int i = 0; i < baseAndChildrenTransforms.Count; ) {
                
                // Destroyed entries are removed without advancing i, so the element that shifts
                // into slot i is checked next.
                if(baseAndChildrenTransforms[i] == null || baseAndChildrenTransforms[i].gameObject == null) {
                    baseAndChildrenTransforms.RemoveAt( i );
                    continue;
                }
                
                baseAndChildrenTransforms[ i ].gameObject.layer = layer;
                i++;
            
            }

        }

        /// <summary>
        /// Depth-first: each transform is added before its children.
        /// </summary>
        private void RegisterTransformsRecursively( Transform transform, List<Transform> registry ) {
            
            registry.Add( transform );
            
            foreach(Transform child in transform){
                RegisterTransformsRecursively( child, registry );
            }

        }

        // ********** AUDIO

        public void PlaySound( Gameplay.Audio.GameSound gameSound ) {

            // One-shot sound on the shared car mixer group, with volume and stereo pan taken from
            // this transform's position.
            Sound sound = new Sound {
                clip = Common.Managers.Manager.Get<Gameplay.Audio.ClipsManager>().GetClipFor( gameSound ),
                mixerGroup = Common.Managers.Manager.Get<Gameplay.Audio.MixersManager>().carMixerGroup,
                volumeFrom = Sound.EVolumeFrom.POSITION,
                panStereoFrom = Sound.EPanStereoFrom.POSITION
            };

            sound.Play(transform);

        }

        private AudioSource foundEngineSource;
        /// <summary>
        /// Reuses an existing AudioSource or adds one, then sets it up once as a looping engine
        /// clip. Spatial blend and mixer group are chosen from isPlayer at that first access and
        /// are not changed afterwards.
        /// </summary>
        private AudioSource engineSource { get {
                if(foundEngineSource == null) {
                    
                    foundEngineSource = GetComponent<AudioSource>();

                    if(foundEngineSource == null) {
                        foundEngineSource = gameObject.AddComponent<AudioSource>();
                    }

                    engineSource.clip = Common.Managers.Manager.Get<Gameplay.Audio.ClipsManager>().GetClipFor( Gameplay.Audio.GameSound.CAR_ENGINE );
                    engineSource.loop = true;
                    engineSource.playOnAwake = false;
                    
                    if( isPlayer ) {
                        engineSource.spatialBlend = 0.5f;
                        engineSource.outputAudioMixerGroup = Common.Managers.Manager.Get<Gameplay.Audio.MixersManager>().playerCarMixerGroup;
                    } else { 
                        engineSource.spatialBlend = 1;
                        engineSource.outputAudioMixerGroup = Common.Managers.Manager.Get<Gameplay.Audio.MixersManager>().carMixerGroup;
                    }
                }

                return foundEngineSource;
            } }

        public void PlayEngineSound( float pitch = 1 ) {
            // Play is called only when not already playing so the loop is not restarted every
            // step; the pitch is still updated on each call.
            if( engineSource.isPlaying == false )
                engineSource.Play();

            engineSource.pitch = pitch;
        }

        public void StopEngineSound() {
            engineSource.Stop();
        }
    }
}
