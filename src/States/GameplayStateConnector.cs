/*
 * Connects the gameplay HUD to the player. InitializeWithPlayerAndLevel hands the on-screen
 * buttons to the animal's input and camera, while the other setters update the dash bar, quest
 * texts and timer. On each physics step the night vignette fades according to the camera's pitch.
 */
using UnityEngine;
using UnityEngine.UI;
using GameUI;
using Animals;
using Gameplay;
using Maps;
using Animals.Skeletons;

namespace States
{
	public class GameplayStateConnector: Common.Managers.States.UI.UIConnector
	{
		public delegate void OnButtonClicked();
		public OnButtonClicked onPauseButtonClicked;
		public TestUpgradesAreaController testUpgradesController;
		public Button jumpButton;
		public SimpleRepeatArea dashButton;
		public SimpleRepeatArea runButton;
		public SimpleRepeatButton rotateCarButton;
		public Button pauseButton;
		public SimpleRepeatArea steeringButtonLeft;
		public SimpleRepeatArea steeringButtonRight;
		
		public Image nightVignette;
		public Image dashBarImage;
		
		public RectTransform timeTransform;
		public Text timeText;
		
		public Text questText;
		public Text questProgress;

		private int lastSecondsLeft = -1;
		
		private void Awake()
		{
			// The test upgrades panel is always hidden at startup.
			testUpgradesController.gameObject.SetActive(false);		
		}
		
		private void Start()
		{
			// The pause button may be absent, and then no listener is attached.
			if (pauseButton != null) {
				pauseButton.onClick.AddListener(() => {
					if( onPauseButtonClicked != null ){
						onPauseButtonClicked();
					}
				});
			}
		}
		
		public bool nightVignetteEnabled{
			get{
				return nightVignette.enabled;
			}				
			set{
				nightVignette.enabled = value;
			}
		}
		
		private void FixedUpdate()
		{
			UpdateVignette();
		}
		
		private void UpdateVignette()
		{
			if (nightVignetteEnabled) {
				Vector3 cameraForward = Camera.main.transform.forward;
				// The dot product with straight down is 1 when the camera looks straight down and
				// 0 or less when it looks level or up; negative values are clamped to 0. Alpha is
				// 1 minus this value, so looking level gives a full vignette and looking down
				// removes it. For example, a dot of 0.3 gives an alpha of 0.7.
				float dotP = Vector3.Dot(cameraForward, Vector3.down);
				dotP = Mathf.Max(dotP, 0f);

				Color vignetteColor = nightVignette.color;
				vignetteColor.a = 1 - dotP;
				nightVignette.color = vignetteColor;
			}
		}
		
		public void SetDashBarProgress(float progress)
		{
			// The image is switched to a horizontal fill the first time this runs, so progress
			// from 0 to 1 fills the bar.
			if (dashBarImage.type != Image.Type.Filled) {
				dashBarImage.type = Image.Type.Filled;
				dashBarImage.fillMethod = Image.FillMethod.Horizontal;
			}
			dashBarImage.fillAmount = progress;
		}
		
		public void SetQuestText(string text)
		{
			questText.text = text;
		}
		
		public void SetQuestProgress(string progress)
		{
			questProgress.text = progress;
		}

		public void SetTimeMode(bool displayed)
		{
			timeTransform.gameObject.SetActive(displayed);
		}
		
		public void InitializeWithPlayerAndLevel(Animal animal)
		{
			testUpgradesController.animalSkeleton = animal.GetComponentInParent<AnimalSkeleton>();

			animal.playerInput.dashButton = dashButton;
			animal.playerInput.jumpButton = jumpButton;
			animal.playerInput.runButton = runButton;
			animal.playerInput.steeringButtons.steeringButtonLeft = steeringButtonLeft;
			animal.playerInput.steeringButtons.steeringButtonRight = steeringButtonRight;
			animal.animalCamera.rotateAnimalButton = rotateCarButton;
		}

		public void ShowTime(int secondsLeft)
		{
			// Skips repeated values and negatives, so the text and color change only once per new
			// second. Below 10 seconds the time turns red.
			if (lastSecondsLeft == secondsLeft || secondsLeft < 0) {
				return;
			}
			lastSecondsLeft = secondsLeft;
			timeText.text = RankingsHelper.FormatTime(secondsLeft);
			if (secondsLeft < 10) {
				timeText.color = new Color(0.8f, 0.2f, 0.2f);
			} else {
				timeText.color = Color.white;
			}
		}
	}
}
