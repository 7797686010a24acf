/*
 * Drives the shared top bar. Awake binds the back, add-coins and settings buttons once.
 * RefreshButtons then shows or hides them for each screen's mode and stores that screen's return
 * handler, and RefreshCoins animates the counter to the player's coin total. Add-coins and
 * settings push states on the state machine, while back calls the stored handler or pops the
 * current state.
 */
using UnityEngine;
using UnityEngine.UI;

using Common.Managers;
using Common.Managers.States;
using Common.Utils;
using Common.Behaviours;
using Animals;
using Maps;
using Gameplay;
using States;

namespace GameUI
{
	public class TopBarController : MonoBehaviour
	{	
		public GameObject addCoinsArea;
		public Button backButton;
		public Button addCoinsButton;
		public Button settingsButton;
		public AnimatedTextCounter coinsCounter;
		
		void Awake() {
			backButton.onClick.AddListener(OnReturn);
			addCoinsButton.onClick.AddListener(OnAddCoins);
			settingsButton.onClick.AddListener(OnSettings);
		}

		public enum TopBarMode {
			Back = 0,
			BackNoCoins = 1,
			Settings = 2,
			BackAndSettings = 3,
			Hidden = 4
		}
		
		public delegate void OnReturnTransition();
		private OnReturnTransition onReturnTransition;

		/// <summary>
		/// Called per screen, and the handler passed here replaces any earlier one, so passing null
		/// makes back simply pop the state.
		/// </summary>
		public void RefreshButtons(TopBarMode mode, OnReturnTransition onReturnTransition) {
			
			this.onReturnTransition = onReturnTransition;

			// Re-enables add-coins, which OnAddCoins disables after pushing AddCoinsState, unless
			// that state is still the current one.
			if(!Manager.Get<StateMachineManager>().IsCurrentStateA<AddCoinsState>()) {
				addCoinsButton.interactable = true;
			}
			
			switch(mode) {
				case TopBarMode.Back:
					backButton.gameObject.SetActive(true);
					settingsButton.gameObject.SetActive(false);
					addCoinsArea.SetActive(true);
					break;
				
				case TopBarMode.BackNoCoins:
					backButton.gameObject.SetActive(true);
					settingsButton.gameObject.SetActive(false);
					addCoinsArea.SetActive(false);
					break;
				
				case TopBarMode.Settings:
					settingsButton.gameObject.SetActive(true);
					backButton.gameObject.SetActive(false);
					addCoinsArea.SetActive(true);
					break;
				
				case TopBarMode.BackAndSettings:
					backButton.gameObject.SetActive(true);
					settingsButton.gameObject.SetActive(true);
					addCoinsArea.SetActive(true);
					break;
				
				// Hides both buttons but keeps the coins area shown, and any value outside the
				// enum falls here too.
				case TopBarMode.Hidden:
				default:
					settingsButton.gameObject.SetActive(false);
					backButton.gameObject.SetActive(false);
					addCoinsArea.SetActive(true);
					break;
			}
		}

		public void RefreshCoins(bool immediate) {
			coinsCounter.AnimateTo(PlayerData.coins, immediate);
		}
		
		private void OnSettings() {
			Manager.Get<StateMachineManager>().PushState<SettingsState>();
		}
		
		/// <summary>
		/// The state check and the disabled button keep repeated taps from pushing AddCoinsState
		/// twice.
		/// </summary>
		private void OnAddCoins() {
			if(!Manager.Get<StateMachineManager>().IsCurrentStateA<AddCoinsState>()) {
				Manager.Get<StateMachineManager>().PushState<AddCoinsState>(new AddCoinsStateStartParameter {
					noCoinsHeader = false
				});
				addCoinsButton.interactable = false;
			}
		}
		
		private void OnReturn() {
			if(onReturnTransition == null) {
				Manager.Get<StateMachineManager>().PopState();
			}
			else {
				onReturnTransition();
			}
		}
	}
}
