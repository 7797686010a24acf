/*
 * Binds two scheme toggles and a return button to delegates. When the user flips a toggle, its
 * background sprite changes and mode 0 or 1 is reported through onSettingsModeChanged. Setting
 * currentMode from code turns the matching toggle on through the toggle group.
 */
using UnityEngine;
using Common.Managers.States.UI;
using UnityEngine.UI;
namespace States
{
	public class ControlSettingsStateConnector: UIConnector
	{
		public ToggleGroup toggleGroup;
		public Toggle scheme1Toggle;
		public Toggle scheme2Toggle;
		public Button returnButton;

		[SerializeField]
		private Sprite toggleOnBackground1, toggleOffBackground1;
		[SerializeField]
		private Sprite toggleOnBackground2, toggleOffBackground2;
		
		public delegate void OnClick();
		
		public delegate void OnToggleChanged(int mode);
		
		public OnClick onReturnButtonClicked;
		
		public OnToggleChanged onSettingsModeChanged;

		/// <summary>
		/// Holds the last mode assigned through currentMode. Toggle clicks do not update it.
		/// </summary>
		private int lastShownMode;
		
		public int currentMode {
			get {
				return lastShownMode;
			}
			// Only 0 and 1 select a toggle, and any other value is stored without changing the
			// toggles. Setting isOn on a toggle that was off fires its listener, so
			// onSettingsModeChanged is raised for that mode if a handler is set.
			set {
				lastShownMode = value;
				if( lastShownMode == 0 ){
					scheme1Toggle.isOn = true;
					toggleGroup.NotifyToggleOn(scheme1Toggle);
				}
				else if( lastShownMode == 1 ){
					scheme2Toggle.isOn = true;
					toggleGroup.NotifyToggleOn(scheme2Toggle);
				}
			}
		}

		private void Awake()
		{
			// The null checks let clicks happen safely before any handler has been assigned.
			scheme1Toggle.onValueChanged.AddListener((on) => {
				if( on ){
					scheme1Toggle.GetComponent<Image>().sprite = toggleOnBackground1;
					if( onSettingsModeChanged != null ){
						onSettingsModeChanged(0);
					}
				}else{
					scheme1Toggle.GetComponent<Image>().sprite = toggleOffBackground1;		
				}
			});
			scheme2Toggle.onValueChanged.AddListener((on) => {
				if( on ){
					scheme2Toggle.GetComponent<Image>().sprite = toggleOnBackground2;
					if( onSettingsModeChanged != null ){
						onSettingsModeChanged(1);
					}
				} else{
					scheme2Toggle.GetComponent<Image>().sprite = toggleOffBackground2;		
				}
			});
			returnButton.onClick.AddListener(() => {
				if( onReturnButtonClicked != null ){
					onReturnButtonClicked();
				}
			});
		}
	}
}
