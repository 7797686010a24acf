/*
 * Base movement controller for an animal: derived classes feed throttle and steering and call Jump
 * and Dash, and each physics step it applies force, sets yaw rate, slows the body in turns and
 * updates the dash meter and jump stats. Dash state lives in animal.isDashing plus a meter that
 * fills while dashing and drains after a short pause. Meter and stats are updated only while the
 * current state-machine state is a GameplayState.
 */
using Animals.PlayerInput;
using Animals.Animations;
using UnityEngine;
using Gameplay.Audio;
using System.Collections;
using Common.Managers.Audio;

namespace Animals {
    public class AnimalInput : AnimalMonoBehaviour {

        private bool canJump = true;
        /// <summary>
        /// Starts true so StopDash does not run before the first dash.
        /// </summary>
        private bool isDashStopped = true;
        /// <summary>
        /// Speed recorded while steering is zero, kept through a turn as the base for the turning
        /// slowdown.
        /// </summary>
        private float initialTurnVelocity;
        private float initialDashVelocity;
        private float afterDashRechargeCooldown;
        /// <summary>
        /// Dash meter level: 0 is full charge, skeletonConfig.dashCooldown is empty.
        /// </summary>
        private float dashCooldown;
        private float dashSpeed;

        private float yInput, xInput;
        
        private Sound jumpSound, dashSound;


        protected override void Start() { 
            base.Start();
            LoadSounds();
        }

        private void LoadSounds() {
            jumpSound = new Sound { 
                clip = Common.Managers.Manager.Get<Gameplay.Audio.ClipsManager>().GetClipFor( GameSound.ANIMAL_JUMP ),
                mixerGroup = Common.Managers.Manager.Get<Gameplay.Audio.MixersManager>().playerCarMixerGroup
            };
            dashSound = new Sound { 
                clip = Common.Managers.Manager.Get<Gameplay.Audio.ClipsManager>().GetClipFor( GameSound.ANIMAL_DASH_START ),
                mixerGroup = Common.Managers.Manager.Get<Gameplay.Audio.MixersManager>().playerCarMixerGroup
            };
        }

        protected void ApplyThrottle(float throttle) {
                yInput = throttle;
        }
        
        protected void ApplySteeringAngle(float steering) {
                xInput = steering;
        }

        /// <summary>
        /// Slowdown grows with the cube of the entry speed: at 20 with maxSpeed 20 and multiplier
        /// 0.2 it is 20 * 1 * 0.2 = 4 per second. Velocity is then rebuilt along the facing
        /// direction only.
        /// </summary>
        private void velocityReductionWhileTurning() {
            float reduction = initialTurnVelocity * Mathf.Pow( initialTurnVelocity / skeletonConfig.maxSpeed, 2 ) * skeletonConfig.velocityReductionMultiplierWhenTurning;
            float velocityReduction = xInput != 0 ? reduction * Time.deltaTime : 0f;
            Vector3 newVelocity = transform.forward * ( animal.velocityMagnitude - velocityReduction );
            animal.body.velocity = newVelocity;            
        }

        /// <summary>
        /// Requires grounded, not dashing and no jump already pending.
        /// </summary>
        protected void Jump() {
            if( enabled && animal.isDashing == false && animal.isGrounded && canJump ) {

                Vector3 bodyVelocity = animal.body.velocity;

                animal.body.AddForce( transform.up * animalConfig.jumpForce * animal.body.mass, ForceMode.Impulse );

                canJump = false;
                
                animal.animationController.PlaySpecialMoveOnceThenWait( AnimalAnimationController.AnimalState.JUMP );

                // After 0.5 s and the next grounded frame it re-enables jumping, returns to the
                // base animation and restores the velocity from before the jump.
                StartCoroutine( DoWhenGroundedAfterDelay( delegate() {
                    canJump = true;
                    animal.animationController.PlayBaseNode();
                    animal.body.velocity = bodyVelocity;
                }, 0.5f ) );

                Common.Managers.Manager.Get<Common.Managers.SoundsManager>().PlaySound( jumpSound );
            }
        }

        /// <summary>
        /// Must be called on each step the dash is held: the first call starts it, later calls hold
        /// the dash speed, and the call after the meter fills ends it. Nothing happens while
        /// airborne.
        /// </summary>
        protected void Dash() {

            if(enabled && animal.isGrounded ) {
                if( animal.isDashing == false && dashCooldown < skeletonConfig.dashCooldown ) {
                    InitDash();
                }

                if( animal.isDashing && dashCooldown < skeletonConfig.dashCooldown ) {
                    animal.body.velocity = transform.forward.normalized * dashSpeed;
                } else if( dashCooldown >= skeletonConfig.dashCooldown ) {
                    animal.isDashing = false;
                }
            }
        }

        private void InitDash() {
            
            initialDashVelocity = animal.velocityMagnitude;
            isDashStopped = false;
            animal.isDashing = true;
            animal.animationController.PlaySpecialMoveInLoop( AnimalAnimationController.AnimalState.DASH );

            // Clamped between the minimum and maximum: at speed 15 with multiplier 2 this gives
            // 30; at speed 5 the 10 is raised to minimumDashSpeed 20.
            dashSpeed = Mathf.Min( skeletonConfig.maximumDashSpeed, Mathf.Max( initialDashVelocity * animalConfig.dashMultiplier, skeletonConfig.minimumDashSpeed) );
            
            Common.Managers.Manager.Get<Common.Managers.SoundsManager>().PlaySound( dashSound );
        }

        /// <summary>
        /// Runs once after the dash flag clears: it starts the recharge pause, scales velocity down
        /// by afterDashVelocityMultiplier and plays the attack animation.
        /// </summary>
        private void StopDash() {
            isDashStopped = true;
            afterDashRechargeCooldown = skeletonConfig.afterDashRechargeCooldown;
            animal.body.velocity = skeletonConfig.afterDashVelocityMultiplier * animal.body.velocity;
            animal.animationController.PlaySpecialMoveOnceThenReturn( AnimalAnimationController.AnimalState.ATTACK );
        }

        void FixedUpdate() {
            // Force is applied only for throttle of exactly 1 and below maxSpeed.
            if ( yInput == 1 && animal.velocityMagnitude < skeletonConfig.maxSpeed ) {
                Throttle();
            } 

            Turn();

            States.GameplayState state = Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().currentState as States.GameplayState ;

            if( state != null ) {
                UpdateDashStatus( state );
                UpdateJumpStats( state );
            }
        }

        void Turn() {
            float xInput = this.xInput;
            
            float maxSteerAngle = this.animalConfig.maxSteerAngle;
            if( animal.isDashing == true )
                maxSteerAngle *= skeletonConfig.dashSteerMultiplier;

            // Yaw rate is overwritten every step, so with zero input the body stops turning.
            animal.body.angularVelocity = Vector3.up * (xInput * maxSteerAngle);

            if( xInput == 0 ) {
                initialTurnVelocity = animal.velocityMagnitude;
            }

            if( animal.isGrounded == true && animal.isDashing == false )
                velocityReductionWhileTurning();
            
        }

        void Throttle() {
            if( animal.isDashing == false && animal.isGrounded) {
                animal.body.AddForce( transform.forward * animal.body.mass * animal.skeletonConfig.runForce, ForceMode.Force );
            }
        }

        void UpdateJumpStats( States.GameplayState state ) {
            if( animal.isGrounded == false ) {
                // Adds vertical distance travelled while airborne; any grounded step resets it to
                // zero.
                state.quests.stats.jumpedMeters += Mathf.Abs( animal.body.velocity.y ) * Time.deltaTime;
            } else {
                state.quests.stats.jumpedMeters = 0;
            }
        }

        void UpdateDashStatus( States.GameplayState state ) {
            if( animal.isDashing ) {
                // With dashCooldown 5 and dashDuration 2 the meter fills 2.5 per second, ending
                // the dash after 2 seconds.
                dashCooldown += skeletonConfig.dashCooldown / skeletonConfig.dashDuration * Time.deltaTime;
                UpdateDashBar( state );
            } else if (animal.isDashing == false && isDashStopped == false ) {
                StopDash();
            } 

            // Recharge waits afterDashRechargeCooldown seconds and then drains 1 per second, so a
            // full meter of 5 takes 5 seconds.
            if ( animal.isDashing == false && dashCooldown > 0) {
                if ( afterDashRechargeCooldown > 0)
                    afterDashRechargeCooldown -= Time.deltaTime;
                else {
                    dashCooldown -= Time.deltaTime;
                    UpdateDashBar( state );
                }
            }

        }

        private void UpdateDashBar( States.GameplayState state ) {
            if(state != null) {
                // Remaining charge as a fraction: meter 2.5 of 5 shows 0.5.
                float value = ( skeletonConfig.dashCooldown - dashCooldown ) / skeletonConfig.dashCooldown;
                state.UpdateDashBar( value );
            }
        }


        IEnumerator DoWhenGroundedAfterDelay( System.Action action, float delay ) {

            yield return new WaitForSeconds( delay );

            // Polls once per frame until grounded, so the action never runs in the air.
            while( ! animal.isGrounded ) {
                yield return new WaitForEndOfFrame();
            }

            action.Invoke();
        }
    }
}
