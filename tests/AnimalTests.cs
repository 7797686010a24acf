/*
 * Drives the player animal through scripted sessions and checks its running, steering, jumping,
 * dashing, camera, clips and sounds, collisions and dancing against live scene objects. Each test
 * starts a Play, chains text commands through Do (press, release, wait, axis, tilt, key, click,
 * trigger, collide, touch), then reads state from the scene or from the status text Shown prints.
 * The static helpers look up the animal and camera afresh on every read, so they always reflect
 * the current scene rather than one from an earlier test.
 */
using System.Linq;
using Animals;
using Gameplay;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The player animal in a level, driven by the host's commands.
    /// </summary>
    public class AnimalTests
    {
        /// <summary>
        /// Found on each read. With more than one Animal live, whichever FindObjectOfType returns
        /// first is used.
        /// </summary>
        static Animal animal
        {
            get { return Object.FindObjectOfType<Animal>(); }
        }

        /// <summary>
        /// DeltaAngle from zero signs the yaw into -180..180, so a left turn reads negative: a y of
        /// 350 gives -10.
        /// </summary>
        static float Heading()
        {
            return Mathf.DeltaAngle(0f, animal.transform.eulerAngles.y);
        }

        /// <summary>
        /// The length of the rotation quaternion's vector part is sin of half the angle away from
        /// identity, so it is zero only when the camera's local rotation is exactly identity and
        /// above zero for any shake.
        /// </summary>
        static float CameraShake()
        {
            Quaternion turn = CameraController.get.camera.transform.localRotation;
            return new Vector3(turn.x, turn.y, turn.z).magnitude;
        }

        [Fact]
        public void ThrottleSpeedsUpAlongTheHeadingOnlyAtFullInputAndLettingGoSlowsDown()
        {
            Play play = Play.ToLevel(1).Do("press GameplayStateConnector.runButton").Do("wait 1");
            float fast = animal.velocityMagnitude;
            // One second of full throttle must pass speed 10 and carry it more than 5 along z
            // while x stays at zero to three places, so the run goes straight along the start
            // heading.
            Assert.True(fast > 10f);
            Assert.Equal(0f, animal.transform.position.x, 3);
            Assert.True(animal.transform.position.z > 5f);

            play.Do("release GameplayStateConnector.runButton").Do("wait 0.5");
            float slower = animal.velocityMagnitude;
            Assert.True(slower < fast);
            // Running straight, only the ground's drag slows it, by its share at each of the 25
            // physics steps of half a second: no turn's slowdown.
            play.Do("wait 0.5");
            // Linear drag keeps 1 - drag * step of the speed each physics step; with drag 1 and a
            // step of 0.02 that is 0.98. The 26th and 24th powers bound the expected 25 steps with
            // one step of slack either way, the 26th being the lower bound.
            float drag = 1f - animal.body.drag * Time.fixedDeltaTime;
            Assert.InRange(animal.velocityMagnitude, slower * Mathf.Pow(drag, 26f), slower * Mathf.Pow(drag, 24f));
            // Half vertical input gives no push: after two seconds speed falls below half the
            // released speed, and full input then brings it back above 10.
            play.Do("axis Vertical 0.5").Do("wait 2");
            Assert.True(animal.velocityMagnitude < slower / 2f);
            play.Do("axis Vertical 1").Do("wait 1");
            Assert.True(animal.velocityMagnitude > 10f);

            // After a turn, it runs along its new heading again: no sideways slide.
            play.Do("axis Horizontal 1").Do("wait 0.1").Do("axis Horizontal 0").Do("wait 0.05");
            Vector3 from = animal.transform.position;
            play.Do("wait 0.5");
            Vector3 travel = animal.transform.position - from;
            Assert.True(Heading() > 10f);
            // Travel within one degree of the animal's forward shows the velocity is re-aimed
            // along the new heading instead of keeping its old direction.
            Assert.InRange(Vector3.Angle(travel, animal.transform.forward), 0f, 1f);
        }

        [Fact]
        public void SteeringButtonsTurnEachWaySmoothlyAndWinOverTheAxis()
        {
            Play play = Play.ToLevel(1).Do("press GameplayStateConnector.steeringButtonLeft").Do("wait 0.2");
            // The left button alone gives a negative heading, as Heading signs it.
            float left = Heading();
            Assert.True(left < -10f);
            play.Do("release GameplayStateConnector.steeringButtonLeft").Do("wait 0.5");
            float settled = Heading();
            // The steering eases back to none, turning a little further meanwhile.
            Assert.True(settled < left - 1f);
            play.Do("wait 0.5");
            // Another half second changes nothing to three places, so the turning has fully
            // stopped.
            Assert.Equal(settled, Heading(), 3);

            play.Do("press GameplayStateConnector.steeringButtonRight").Do("wait 0.2").Do("release GameplayStateConnector.steeringButtonRight").Do("wait 0.5");
            // An equal right press brings the heading back to zero when rounded to whole degrees,
            // so the turn is symmetric each way.
            Assert.Equal(0f, Heading(), 0);

            // The axis is held at full right while the left button is pressed; the heading falling
            // over the next tenth of a second shows the button overrides the axis.
            play.Do("axis Horizontal 1").Do("wait 0.05");
            Assert.True(Heading() > 10f);
            play.Do("press GameplayStateConnector.steeringButtonLeft").Do("wait 0.1");
            settled = Heading();
            play.Do("wait 0.1");
            Assert.True(Heading() < settled);
        }

        [Fact]
        public void TiltSteersOnlyAfterTheGyroIsChosenWhichHidesTheButtons()
        {
            Play play = Play.ToLevel(1);
            // Before the gyro is chosen the steering buttons are listed and a tilt leaves the
            // heading at zero to three places.
            Assert.Contains("steeringButtonLeft", play.Shown());
            play.Do("tilt 0.05").Do("wait 0.5");
            Assert.Equal(0f, Heading(), 3);

            // Walks pause, settings and controls to toggle the second scheme, then backs out
            // through each return button to resume play.
            play.Do("click GameplayStateConnector.pauseButton").Do("click TopBarController.settingsButton")
                .Do("click SettingsStateConnector.controlsButton").Do("toggle ControlSettingsStateConnector.scheme2Toggle")
                .Do("click ControlSettingsStateConnector.returnButton").Do("click SettingsStateConnector.returnButton")
                .Do("click PauseStateConnector.returnButton");
            // The second scheme is read back from PlayerData's static steering mode as GYRO.
            Assert.Equal(PlayerData.SteeringMode.GYRO, PlayerData.steeringMode);
            string shown = play.Shown();
            Assert.DoesNotContain("steeringButtonLeft", shown);
            Assert.DoesNotContain("steeringButtonRight", shown);
            play.Do("wait 0.5");
            // The tilt of 0.05 given earlier is not undone, and now turns the animal past 10
            // degrees in half a second.
            Assert.True(Heading() > 10f);
        }

        [Fact]
        public void JumpLiftsByTheUpgradedForceCountsMetersInTheAirAndLandingAllowsTheNext()
        {
            // The third argument runs on the garage before the level starts: with 1000 coins it
            // buys the upgrade at index 1 of the jump group and backs out.
            Play play = Play.ToLevel(1, 0, garage =>
            {
                PlayerData.coins = 1000;
                garage.Do("click GarageStateConnector.upgradeButton").Do("click UpgradesStateConnector.jumpUpgradeButtonsGroup[1]")
                    .Do("click TopBarController.backButton").Do("wait 0.1");
            });
            // The jump is pressed while still on the ground, then the ground trigger is left, so
            // the animal is airborne for the checks that follow.
            play.Do("click GameplayStateConnector.jumpButton").Do("untrigger Animal Ground").Do("wait 0.05");
            // Level 1 of 3 between the worst force and the best.
            Assert.InRange(animal.body.velocity.y, 8.5f, 10f);
            play.Do("wait 0.5");
            Assert.True(animal.transform.position.y > 2f);
            // The airborne meters count up while off the ground and are back at zero after
            // landing.
            Assert.True(Play.quests.stats.jumpedMeters > 2f);
            Assert.Contains("in the air", play.Shown());

            play.Do("trigger Animal Ground").Do("wait 0.1");
            Assert.Equal(0f, Play.quests.stats.jumpedMeters);
            float landed = animal.transform.position.y;
            // Space is held across the ground contact for 0.02 seconds and released after leaving
            // it; a lift of more than a meter shows landing re-arms the jump.
            play.Do("key Space on").Do("wait 0.02").Do("untrigger Animal Ground").Do("key Space off").Do("wait 0.3");
            Assert.True(animal.transform.position.y > landed + 1f);
        }

        [Fact]
        public void DashRunsAtLeastAtTheMinimumEmptiesTheBarWithFlamesAndSoundThenTheBarRefills()
        {
            Play play = Play.ToLevel(1).Do("press GameplayStateConnector.dashButton").Do("wait 0.5");
            // Any playing particle system cloned from the Skidmark prefab counts as flames; clones
            // that have stopped do not.
            System.Func<bool> flames = () => Object.FindObjectsOfType<ParticleSystem>().Any(p => p.name == "Skidmark(Clone)" && p.isPlaying);
            // Dashing from rest brings speed to within one unit under the config's minimum dash
            // speed and not past it.
            Assert.InRange(animal.velocityMagnitude, animal.skeletonConfig.minimumDashSpeed - 1f, animal.skeletonConfig.minimumDashSpeed);
            string shown = play.Shown();
            // Half a second of dashing leaves the bar at 0.8; it holds there half a second after
            // release and is full again 1.5 seconds later.
            Assert.Contains("dashing, dash bar 0.8, clip Dash", shown);
            Assert.Contains("DASH_LOOP ANIMAL_DASH_START", shown);
            Assert.True(flames());

            play.Do("release GameplayStateConnector.dashButton").Do("wait 0.5");
            Assert.False(animal.isDashing);
            Assert.False(flames());
            shown = play.Shown();
            Assert.Contains("dash bar 0.8", shown);
            Assert.DoesNotContain("DASH_LOOP", shown);
            play.Do("wait 1.5");
            Assert.Contains("dash bar 1.0", play.Shown());
            // Left Shift starts a dash from the keyboard once the bar has refilled.
            play.Do("key LeftShift on").Do("wait 0.1");
            Assert.True(animal.isDashing);
        }

        [Fact]
        public void CameraPreviewsThenFollowsShakesWithSpeedAndTurnsByTouch()
        {
            // From the garage through the tutorial start, with the animal on the ground: the
            // camera starts at the skeleton config's offset and three seconds later sits behind
            // and above it, within half a unit sideways.
            Play play = Play.ToGarage().Do("click GarageStateConnector.playButton").Do("wait 3")
                .Do("click TutorialStateConnector.startButton").Do("trigger Animal Ground");
            System.Func<Vector3> offset = () => CameraController.get.transform.position - animal.transform.position;
            Assert.Equal(animal.skeletonConfig.startingPositionOffset, offset());
            play.Do("wait 3");
            Vector3 behind = offset();
            Assert.True(behind.z < -3f && behind.y > 2f && Mathf.Abs(behind.x) < 0.5f);

            play.Do("press GameplayStateConnector.runButton").Do("wait 1");
            Assert.True(CameraShake() > 0f);
            // Running shakes the camera; three seconds after letting go its local rotation is back
            // to identity.
            play.Do("release GameplayStateConnector.runButton").Do("wait 3");
            Assert.Equal(0f, CameraShake());

            behind = offset();
            // With the rotate button held, a touch sliding 900 pixels across at the same height
            // must swing the offset more than 20 degrees; y is dropped so only the turn around the
            // animal counts.
            play.Do("press GameplayStateConnector.rotateCarButton").Do("touch 100 500").Do("wait 0.1").Do("touch 1000 500").Do("wait 2");
            Vector3 turned = offset();
            Assert.True(Vector3.Angle(new Vector3(behind.x, 0f, behind.z), new Vector3(turned.x, 0f, turned.z)) > 20f);
        }

        [Fact]
        public void ClipsAndSoundsFollowSpeedAndJump()
        {
            Play play = Play.ToLevel(1).Do("wait 0.1");
            // The status line pairs the current clip with its sounds: Idle01 with the engine at
            // rest, Run while running.
            Assert.Contains("clip Idle01, sounds CAR_ENGINE", play.Shown());
            play.Do("press GameplayStateConnector.runButton").Do("wait 1");
            Assert.Contains("clip Run, sounds CAR_ENGINE", play.Shown());

            play.Do("release GameplayStateConnector.runButton").Do("click GameplayStateConnector.jumpButton").Do("untrigger Animal Ground").Do("wait 0.3");
            Assert.Contains("clip Jump, sounds ANIMAL_JUMP", play.Shown());
            play.Do("wait 1");
            // More than a second in the air the clip name is empty.
            Assert.Contains("clip , sounds", play.Shown());
            // Eight seconds after landing it is back to the idle clip and engine sound.
            play.Do("trigger Animal Ground").Do("wait 8");
            Assert.Contains("clip Idle01, sounds CAR_ENGINE", play.Shown());
        }

        [Fact]
        public void CollisionsShakeAndHurtByStrengthAndEndADash()
        {
            // Strength 30 counts as a hard hit and shakes the camera; strength 7 counts as light
            // and leaves the camera still.
            Play play = Play.ToLevel(1).Do("collide Animal Ground 30").Do("wait 0.05");
            Assert.Contains("ANIMAL_HURTED_HARD", play.Shown());
            Assert.True(CameraShake() > 0f);

            // Hits are 2.1 seconds apart, long enough that the earlier hard hit's sound is gone by
            // the next check.
            play.Do("wait 2.1").Do("collide Animal Ground 7").Do("wait 0.05");
            string shown = play.Shown();
            Assert.Contains("ANIMAL_HURTED_LIGHT", shown);
            Assert.DoesNotContain("ANIMAL_HURTED_HARD", shown);
            Assert.Equal(0f, CameraShake());

            // A strength-1 bump is too weak to hurt yet still ends the dash begun with Left Shift.
            play.Do("wait 2.1").Do("key LeftShift on").Do("wait 0.2").Do("collide Animal Ground 1");
            Assert.False(animal.isDashing);
            Assert.DoesNotContain("ANIMAL_HURTED", play.Shown());
        }

        [Fact]
        public void DanceAtATargetPlaceTakesTheInputAwayAndCountsWhenItEnds()
        {
            // After entering TargetPlace1 the animal takes the place's rotation, stands no more
            // than 0.3 short of it on z and ignores the run button held since.
            Play play = Play.ToLevel(1).Do("trigger Animal TargetPlace1").Do("press GameplayStateConnector.runButton").Do("wait 1");
            Transform place = GameObject.Find("TargetPlace1").transform;
            Assert.Equal(place.rotation, animal.transform.rotation);
            Assert.True(animal.transform.position.z > place.position.z - 0.3f);
            Assert.False(animal.playerInput.enabled);
            string shown = play.Shown();
            Assert.Contains("clip Hit", shown);
            Assert.Contains("ANIMAL_DANCE", shown);
            // Exactly one child under the sombrero spot while dancing, none once the dance ends.
            Assert.Single(GameObject.Find("sombrero spot").transform.Cast<Transform>());
            ParticleSystem confetti = place.GetComponent<Maps.Elements.TargetPlaceController>().confettiParticles;
            Assert.True(confetti.isPlaying);

            // Fourteen one-second clips, the closing idle one left out.
            Assert.Equal(13f, animal.animationController.GetSequenceDuration());

            // Counting from the trigger, the dance is still uncounted at 12 and at 13 seconds,
            // with the Springbok clip playing at 13, and counted once by 14.
            play.Do("wait 11");
            Assert.Equal(0, Play.quests.stats.dancesMade);
            play.Do("wait 1");
            Assert.Contains("clip Springbok", play.Shown());
            Assert.Equal(0, Play.quests.stats.dancesMade);
            play.Do("wait 1");
            Assert.Equal(1, Play.quests.stats.dancesMade);
            Assert.True(animal.playerInput.enabled);
            Assert.Empty(GameObject.Find("sombrero spot").transform.Cast<Transform>());
            Assert.False(confetti.isPlaying);
            // Input is back and the run button, never released, moves it again.
            Assert.True(animal.velocityMagnitude > 1f);
        }
    }
}
