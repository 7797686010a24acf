/*
 * Drives the gameplay HUD. Awake checks the required references, hides the timer, ammo, points,
 * kills and death panels, and forwards pause clicks to onPauseButtonClicked. Each Show method
 * reveals and fills its own panel, and points and kills play a Bump animation when the value
 * differs from the previous call. Wind is tweened: SetWind records a new target and a start time,
 * then FixedUpdate eases currentWind toward it and rescales the left or right bar according to its
 * sign.
 */
using Common.Managers;
using Common.Managers.States.UI;
using Common.Utils;
using Gameplay;
using UnityEngine;
using UnityEngine.UI;

namespace States
{
    public class GameplayStateConnectorOld : UIConnector
    {
        public delegate void OnPauseButtonClicked();
        
        /// <summary>
        /// Length of the wind ease in seconds; FixedUpdate divides elapsed time by it to get the
        /// ease parameter t.
        /// </summary>
        private const float windAnimationDuration = 1.0f;

        public GameObject whiteTimerGameObject;
        public GameObject redTimerGameObject;
        public GameObject ammoGameObject;
        public GameObject pointsGameObject;
        public GameObject killsGameObject;
        public Animator pointsAnimator;
        public Animator killsAnimator;
        public GameObject windGameObject;
        public Text whiteTimerText;
        public Text redTimerText;
        public Text arrowsText;
        public Text pointsText;
        public Text killsText;
        public RectTransform windLeft;
        public RectTransform windRight;
        public Button pauseButton;
        public GameObject deathGameObject;
        public Animator deathAnimator;

        public OnPauseButtonClicked onPauseButtonClicked;
        
        /// <summary>
        /// These stay null until the first ShowPoints or ShowKills call, so the first value shown
        /// never bumps.
        /// </summary>
        private int? lastPoints;
        private int? lastKills;

        /// <summary>
        /// Both start equal, so FixedUpdate does nothing until SetWind changes targetWind.
        /// </summary>
        private float currentWind = -999.0f;
        private float targetWind = -999.0f;
        private float windChangeStartTime;

        private void Awake()
        {
            AssertNotNull(new Object[]
            {
                whiteTimerGameObject,
                redTimerGameObject,
                ammoGameObject,
                pointsGameObject,
                killsGameObject,
                whiteTimerText,
                redTimerText,
                pointsText,
                killsText
            });

            // These panels stay hidden until their Show method is first called.
            whiteTimerGameObject.SetActive(false);
            redTimerGameObject.SetActive(false);
            ammoGameObject.SetActive(false);
            pointsGameObject.SetActive(false);
            killsGameObject.SetActive(false);
            deathGameObject.SetActive(false);

            pauseButton.onClick.AddListener(() =>
            {
                if (onPauseButtonClicked != null)
                {
                    onPauseButtonClicked();
                }
            });
        }

        public void ShowTimer(float timeRemaining)
        {
            // Times outside 0 to 60 seconds are ignored, leaving the timers as they were, or
            // hidden if they were never shown.
            if (timeRemaining < 0 || timeRemaining > 60)
            {
                return;
            }

            string timeRemainingStr = RankingsHelper.FormatTime(timeRemaining);

            // Above 5 the white timer is shown, and from 5 down to 0 the red one. Only one timer is
            // active at a time.
            if (timeRemaining > 5)
            {
                redTimerGameObject.SetActive(false);
                whiteTimerGameObject.SetActive(true);
                
                whiteTimerText.text = timeRemainingStr;
            }
            else
            {
                redTimerGameObject.SetActive(true);
                whiteTimerGameObject.SetActive(false);
                
                redTimerText.text = timeRemainingStr;
            }
        }

        public void ShowAmmo(int ammo, int maxAmmo)
        {
            ammoGameObject.SetActive(true);
            // For example, ammo 3 shows as x3.
            arrowsText.text = "x" + ammo;
        }

        public void ShowPoints(int points, int targetPoints)
        {
            pointsGameObject.SetActive(true);
            // For example, points 40 with targetPoints 100 shows as 40 / 100.
            pointsText.text = points + " / " + targetPoints;

            // A bump needs a change between calls: 40 then 40 does nothing, while 40 then 50
            // bumps.
            if (lastPoints != null && lastPoints.Value != points)
            {
                pointsAnimator.SetTrigger("Bump");
            }
            
            lastPoints = points;
        }

        /// <summary>
        /// Works like ShowPoints, but uses its own lastKills memory and its own animator.
        /// </summary>
        public void ShowKills(int kills, int targetKills)
        {
            killsGameObject.SetActive(true);
            killsText.text = kills + " / " + targetKills;

            if (lastKills != null && lastKills.Value != kills)
            {
                killsAnimator.SetTrigger("Bump");
            }
            
            lastKills = kills;
        }

        public void SetWind(float wind)
        {
            // Repeating the same value does nothing, so calling this every frame does not restart
            // the ease.
            if (targetWind != wind)
            {
                targetWind = wind;

                if (wind == 0)
                {
                    windGameObject.SetActive(false);

                    // Wind has gone - don't animate, just set it
                    currentWind = targetWind;
                }
                else
                {
                    windGameObject.SetActive(true);
                }

                // A new nonzero target restarts the clock, so each change eases over
                // windAnimationDuration from this moment.
                windChangeStartTime = Time.time;
            }
        }

        /// <summary>
        /// Nothing in this class hides the death object again once it is shown.
        /// </summary>
        public void ShowDeathAnimation()
        {
            deathGameObject.SetActive(true);
        }

        private void FixedUpdate()
        {
            if (currentWind != targetWind)
            {
                // The ease always starts at 0 rather than at currentWind, so a change from 0.5 to
                // 0.8 grows the bar again from nothing. Half a second after SetWind, t is 0.5.
                float time = Time.time - windChangeStartTime;
                float t = time/windAnimationDuration;

                // Ease (but don't go too far backwards, that looks odd)
                currentWind = Easing.Ease(EaseType.OutBack, 0, targetWind, t, true);
                
                RefreshWindScale();
            }
        }

        private void RefreshWindScale()
        {
            // The sign picks the bar: wind -0.6 scales windLeft to 0.6 in x and collapses
            // windRight to 0, and wind 0.6 does the reverse.
            if (currentWind < 0)
            {
                windLeft.localScale = new Vector3(-currentWind, 1, 1);
                windRight.localScale = new Vector3(0, 1, 1);
            }
            else
            {
                windLeft.localScale = new Vector3(0, 1, 1);
                windRight.localScale = new Vector3(currentWind, 1, 1);
            }

            // Invert the scale of the arrow on the incoming direction, else it gets mangled by the scaling
            if (windLeft.localScale.x != 0)
            {
                // The child arrow gets the reciprocal scale, so a parent x of 0.5 gives the child
                // an x of 2. The zero check avoids dividing by zero on a collapsed bar.
                windLeft.GetChild(0).localScale = new Vector3(1 / windLeft.localScale.x, 1 / windLeft.localScale.y, 1 / windLeft.localScale.z);
            }

            if (windRight.localScale.x != 0)
            {
                windRight.GetChild(0).localScale = new Vector3(1/windRight.localScale.x, 1/windRight.localScale.y, 1/windRight.localScale.z);
            }
        }
    }
}
