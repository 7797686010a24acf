/*
 * Shows particle flames at the animal's flame-thrower points while it dashes on the ground. One
 * particle system per point is spawned unparented at Start, moved to its point each physics step
 * while active, and destroyed together with the animal.
 */
using UnityEngine;

namespace Animals {
    public class AnimalFlameEffects : AnimalMonoBehaviour {
        public Transform[] flameThrowers;

        private ParticleSystem[] spawnedFlames;

        protected override void Start() {
            base.Start();

            InitializeFlames();
        }

        private void InitializeFlames() {
            // Needs skeletonConfig, so it runs after base.Start has cached it.
            spawnedFlames = new ParticleSystem[flameThrowers.Length];

            for (int i = 0; i < spawnedFlames.Length; i++) {
                spawnedFlames[i] = SpawnAndConfigure();
                spawnedFlames[i].Play();
                // Play then Stop leaves each system in its stopped state, ready for UpdateFlames
                // to start it.
                spawnedFlames[i].Stop();
            }
        }

        /// <summary>
        /// The flames are not children of the animal, so they must be destroyed explicitly.
        /// </summary>
        void OnDestroy() {
            if( spawnedFlames == null )
                return;

            foreach(ParticleSystem flames in spawnedFlames) {
                if(flames != null && flames.gameObject != null) {
                    Destroy( flames.gameObject );
                }
            } 
        }
        
        void FixedUpdate() {
            for( int i = 0; i < flameThrowers.Length; i++ ) {
                UpdateFlames( i, animal.velocityMagnitude );
            }
        }
        
        /// <summary>
        /// Starts a stopped system only when grounded and dashing, then in the same call positions
        /// it and stops it once the animal leaves the ground or the dash ends. The speed argument
        /// is not read.
        /// </summary>
        void UpdateFlames( int index, float speed ) {

            if(spawnedFlames[ index ].isStopped) {
                bool dashing = animal.isDashing;
                if(animal.isGrounded ) {
                    if( dashing )
                        spawnedFlames[ index ].Play();
                }
            } 
            
            if( spawnedFlames[ index ].isStopped == false ) {
                
                if(animal.isGrounded ){
                    // Position is copied only while grounded, because the spawned systems do not
                    // follow the animal on their own.
                    spawnedFlames[ index ].transform.position = flameThrowers[ index ].transform.position;
                }

                bool dashEnded = !animal.isDashing;

                if(animal.isGrounded == false || dashEnded) {
                    spawnedFlames[ index ].Stop();
                }
            }
        }

        private ParticleSystem SpawnAndConfigure() { 
            GameObject newFlames = Instantiate( skeletonConfig.skidmarkPrefab );
            return newFlames.GetComponent<ParticleSystem>();
        }
    }
}
