/*
 * Drives a car's head and tail lights each physics step: it picks target colours from alarm or
 * driving-light mode, fades the shader colours and lens flares toward them, then turns off any
 * corner that is badly damaged. Start blacks everything out and disables the component when the
 * current weather has no halos and lights, which also turns AssignFlaresPositions into a no-op.
 * The colour properties read and write the materials that PrepareMaterials finds by name, so
 * PrepareMaterials must run before any of them is used. The alarm fires at most once per
 * component.
 */
using UnityEngine;

namespace Cars
{
    public class CarLights : CarMonoBehaviour
    {
        public LensFlare rlFlare;
        public LensFlare rrFlare;
        public LensFlare blFlare;
        public LensFlare brFlare;

        /// <summary>
        /// The alarm fires when whole-car damage goes more than this above startingDamages; with
        /// startingDamages 0.2 it fires once damage passes 0.21.
        /// </summary>
        private const float OVERAL_DAMAGE_TO_TRIGGER_ALARM = 0.01f;
        private const float CRASH_LIGHT_DAMAGES = 0.25f;

        public Light frontLight;
        public Light backLight;

        /// <summary>
        /// Set by PrepareMaterials from the renderer's material names; the colour properties write
        /// both materials of a pair together.
        /// </summary>
        private Material frontLightMaterialFirst;
        private Material frontLightMaterialSecond;
        private Material backLightMaterialFirst;
        private Material backLightMaterialSecond;

        /// <summary>
        /// The colours the fade moves toward; the alarm and driving-light updates write them, and
        /// the smoothing methods read them.
        /// </summary>
        private Color targetFrontLightsColor = Color.black;
        private Color targetBackLightsColor = Color.black;

        private bool alarmFired = false;
        private float alarmEndTime;


        public void AssignFlaresPositions(Vector3 bl, Vector3 br, Vector3 rl, Vector3 rr)
        {
            // If Start disabled the component because of the weather, the flares stay where they
            // are.
            if (!enabled)
                return;
            
            blFlare.transform.position = bl;
            brFlare.transform.position = br;
            rlFlare.transform.position = rl;
            rrFlare.transform.position = rr;
        }

        Color frontLightsColor
        {
            // Only the first material is read; the setter writes both, so both hold the colour
            // that is shown.
            get { return frontLightMaterialFirst.GetColor("_FrontLights"); }
            set { frontLightMaterialFirst.SetColor("_FrontLights", value); frontLightMaterialSecond.SetColor("_FrontLights", value); }
        }

        Color backLightsColor
        {
            get { return backLightMaterialFirst.GetColor("_BackLights"); }
            set { backLightMaterialFirst.SetColor("_BackLights", value); backLightMaterialSecond.SetColor("_BackLights", value); }
        }

        Color frontFlaresColor
        {
            get { return rlFlare.color; }
            // A black flare is also switched off, so fading to black hides the flare rather than
            // drawing it invisibly.
            set { rlFlare.color = rrFlare.color = value; rrFlare.enabled = rlFlare.enabled = value != Color.black; }
        }

        Color backFlaresColor
        {
            get { return blFlare.color; }
            set { blFlare.color = brFlare.color = value; brFlare.enabled = blFlare.enabled = value != Color.black; }
        }

        protected override void Start()
        {
            base.Start();
            PrepareMaterials();

            // The shown colours and the targets both start black, so the lights fade in from dark.
            frontLightsColor = targetFrontLightsColor = Color.black;
            backLightsColor = targetBackLightsColor = Color.black;

            // Disabling the component stops FixedUpdate, so this car gets no light updates at all.
            if (!Common.Managers.Manager.Get<Maps.WeatherManager>().currentWeatherInfo.hasHalosAndLights)
            {
                enabled = false;
                return;
            }

            // Alarm cars keep black targets until the alarm fires.
            if (!carConfig.hasAlarm && carConfig.hasDrivingLights)
            {
                targetFrontLightsColor = skeletonConfig.frontColorStatic;
                targetBackLightsColor = skeletonConfig.backColorStatic;
            }
        }

        public void PrepareMaterials()
        {
            // Every material gets _HasLights on; if two materials both match the same digit, the
            // later one takes the slot.
            foreach (Material mat in car.mainRenderer.materials)
            {
                mat.SetInt("_HasLights", 1);

                if (mat.name.Contains("1"))
                    frontLightMaterialFirst = mat;
                if (mat.name.Contains("2"))
                    frontLightMaterialSecond = mat;
                if (mat.name.Contains("3"))
                    backLightMaterialFirst = mat;
                if (mat.name.Contains("4"))
                    backLightMaterialSecond = mat;
            }
        }

        void FixedUpdate()
        {
            if (!carConfig.hasAlarm && !carConfig.hasDrivingLights)
            {
                return;
            }

            // Alarm mode takes precedence: a car with both flags set only flashes and never shows
            // steady driving lights.
            if (carConfig.hasAlarm)
            {
                UpdateWithAlarm();
            }
            else if (carConfig.hasDrivingLights)
            {
                UpdateWithDrivingLights();
            }

            // The fade runs every step, so after the alarm ends the lights keep easing toward
            // black.
            SmoothChangeFrontLightsColor();
            SmoothChangeBackLightsColor();
            DisableLightsByDamages();
        }

        private void UpdateWithAlarm()
        {
            // alarmFired guards the trigger, so the end time is set only once even while damage
            // keeps rising.
            if (!alarmFired && car.damages.wholeCarPercentageDamages > (carConfig.startingDamages + OVERAL_DAMAGE_TO_TRIGGER_ALARM))
            {
                alarmFired = true;
                alarmEndTime = Time.time + skeletonConfig.alarmDuration;
            }

            if (alarmFired && Time.time < alarmEndTime)
            {
                AnimateAlarm();

                // On the last step before the end time, the targets go black and the first four
                // materials drop _HasLights; after that the outer check fails and only the fade
                // continues.
                if (Time.time + Time.fixedDeltaTime >= alarmEndTime)
                {
                    targetFrontLightsColor = Color.black;
                    targetBackLightsColor = Color.black;
                    for (int i = 0; i < 4; i++)
                        car.mainRenderer.materials[i].SetInt("_HasLights", 0);
                }
            }
        }

        private void AnimateAlarm()
        {
            // This toggles every 1/alarmColorChangeSpeed seconds: at speed 2, time 1.1 rounds 2.2
            // to 2 (even, lights on) and time 1.3 rounds 2.6 to 3 (odd, lights off).
            var tick = Mathf.RoundToInt(Time.time * skeletonConfig.alarmColorChangeSpeed) % 2 == 0;
            if (tick)
            {
                targetFrontLightsColor = skeletonConfig.frontColorStatic;
                targetBackLightsColor = skeletonConfig.backColorBrakes;
            }
            else
            {
                targetFrontLightsColor = Color.black;
                targetBackLightsColor = Color.black;
            }
        }

        private void UpdateWithDrivingLights()
        {
            targetFrontLightsColor = skeletonConfig.frontColorStatic;
            targetBackLightsColor = skeletonConfig.backColorStatic;
        }

        /// <summary>
        /// Each corner damaged beyond 0.25 loses its flare and its material lights, each step after
        /// the colours are set, since those switch the flares back on. Positive y is the front.
        /// </summary>
        private void DisableLightsByDamages()
        {
            // Each corner is sampled separately, so one crushed corner leaves the other three lit.
            var topLeftD = car.damages.GetDamagesFor(-1.0f, 1.0f);
            var topRightD = car.damages.GetDamagesFor(1.0f, 1.0f);
            var bottomLeftD = car.damages.GetDamagesFor(-1.0f, -1.0f);
            var bottomRightD = car.damages.GetDamagesFor(1.0f, -1.0f);

            if (topLeftD > CRASH_LIGHT_DAMAGES)
            {
                rlFlare.enabled = false;
                frontLightMaterialFirst.SetInt("_HasLights", 0);
            }
            if (topRightD > CRASH_LIGHT_DAMAGES)
            {
                rrFlare.enabled = false;
                frontLightMaterialSecond.SetInt("_HasLights", 0);
            }
            if (bottomLeftD > CRASH_LIGHT_DAMAGES)
            {
                blFlare.enabled = false;
                backLightMaterialFirst.SetInt("_HasLights", 0);
            }
            if (bottomRightD > CRASH_LIGHT_DAMAGES)
            {
                brFlare.enabled = false;
                backLightMaterialSecond.SetInt("_HasLights", 0);
            }
        }

        private void SmoothChangeFrontLightsColor()
        {
            if (frontLightsColor != targetFrontLightsColor)
            {
                // Each step covers a fixed fraction of the remaining gap: with fixedDeltaTime 0.02
                // and colorChangeSpeed 5 the colour moves 10% of the way, so it eases in rather
                // than arriving at a set time.
                var newColor = Color.Lerp(frontLightsColor, targetFrontLightsColor, Time.fixedDeltaTime * skeletonConfig.colorChangeSpeed);
                frontLightsColor = newColor;
                // The flares get the same colour scaled toward black by flaresColorFactor; a
                // factor of 0.5 gives half intensity.
                frontFlaresColor = Color.Lerp(Color.black, newColor, skeletonConfig.flaresColorFactor);
            }
        }

        private void SmoothChangeBackLightsColor()
        {
            if (backLightsColor != targetBackLightsColor)
            {
                // The back lights use the same easing, with the current colour read from the first
                // back material.
                var newColor = Color.Lerp(backLightsColor, targetBackLightsColor, Time.fixedDeltaTime * skeletonConfig.colorChangeSpeed);
                backLightsColor = newColor;
                backFlaresColor = Color.Lerp(Color.black, newColor, skeletonConfig.flaresColorFactor);
            }
        }
    }
}
