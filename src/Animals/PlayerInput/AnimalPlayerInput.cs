/*
 * Turns keyboard input, on-screen buttons and the steering mechanism into throttle, steering, dash
 * and jump calls on the animal each frame. PrepareSteeringMechanism must run before Update reads
 * steeringMechanism. It hides the previous mechanism and shows the one that matches
 * PlayerData.steeringMode.
 */
using UnityEngine;
using Gameplay;

namespace Animals.PlayerInput
{
	[RequireComponent(typeof(Animal))]
	public class AnimalPlayerInput : AnimalInput
	{
		#region Inspector modifing

		public SteeringGyro steeringGyro;
		public SteeringButtons steeringButtons;

		#endregion

		#region Data

		private ISteeringMechanism steeringMechanism;

		#endregion

		#region Overrides

		protected override void Start()
		{
			base.Start();
		}

		#endregion

		public void PrepareSteeringMechanism()
		{
			if (steeringMechanism != null)
			{
				steeringMechanism.Hide();
			}

			steeringMechanism = GetCurrentSteeringMechanism();
			steeringMechanism.Show();
		}

		private ISteeringMechanism GetCurrentSteeringMechanism()
		{
			switch (PlayerData.steeringMode)
			{
				case PlayerData.SteeringMode.GYRO:
					return steeringGyro;
				case PlayerData.SteeringMode.BUTTONS:
                // Any mode other than GYRO falls back to buttons.
                default:
                    return steeringButtons;
			}
		}

		#region player input
		
		[HideInInspector]
		public GameUI.SimpleRepeatArea runButton;
		[HideInInspector]
		public GameUI.SimpleRepeatArea dashButton;

		[HideInInspector]
		public UnityEngine.UI.Button jumpButton;


		private void Update()
		{
			UpdateInput();
		}

		private void UpdateInput()
		{
			// No input is read or applied while the camera preview runs.
			if(animal.animalCamera.previewPhaseOn)
			{
				return;
			}

			float horizontalInput = 0f;
			float verticalInput = 0f;


			horizontalInput = Input.GetAxis("Horizontal");
			verticalInput = Input.GetAxis("Vertical");


			float steeringFactor = steeringMechanism.CalculateSteeringFactor();
			// A zero factor means the mechanism gives no steering, so the keyboard axis is kept;
			// any nonzero value replaces it.
			if(steeringFactor != 0f)
			{
				horizontalInput = steeringFactor;
			}



			if(runButton.pressed)
			{
				verticalInput = 1f;
			}

			bool dash = dashButton.pressed || Input.GetKey(KeyCode.LeftShift);
			if(dash)
			{
				Dash();
			}
			else
			{
				animal.isDashing = false;
			}

			if (Input.GetKey(KeyCode.Space))
			{
				Jump();
			}

			// Removing before adding keeps a single OnJump registration, although this runs every
			// frame.
			jumpButton.onClick.RemoveListener(OnJump);
			jumpButton.onClick.AddListener(OnJump);

			ApplyThrottle(verticalInput);
			ApplySteeringAngle(horizontalInput);
		}

		private void OnJump()
		{
			Jump();
		}

		#endregion

	}
}
