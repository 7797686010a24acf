/*
 * Wires the popup's watch and install buttons to optional delegates and shows reward amounts with
 * a leading plus sign. It can also rearrange the layout to hide the install option.
 */
using Common.Managers.States.UI;
using UnityEngine;
using UnityEngine.UI;

namespace States {
    public class IsYourCarSlowPopupStateConnector : UIConnector {
        public delegate void OnClick();

        public GameObject waitingOverlayGameObject;

        public Button watchButton;
        public Button installButton;
        public Text watchPriceText;
        public Text installPriceText;

        public OnClick onWatchButtonClicked;
        public OnClick onInstallButtonClicked;

        public Text descriptionText1;
        public Text descriptionText2;
        public Text descriptionText3;

        private void Awake() {
            // The null check runs at click time, so delegates can be assigned after Awake; while
            // unset, a click does nothing.
            watchButton.onClick.AddListener(() => {
                if(onWatchButtonClicked != null) {
                    onWatchButtonClicked.Invoke();
                }
            });
            installButton.onClick.AddListener(() => {
                if(onInstallButtonClicked != null) {
                    onInstallButtonClicked.Invoke();
                }
            });
        }

        public void SetWatchReward(int amount) {
            // For example, 50 displays as "+50".
            watchPriceText.text = "+" + amount;
        }

        public void SetInstallReward(int amount) {
            installPriceText.text = "+" + amount;
        }

        private void PrepareiOSUIMode() {
            descriptionText1.text = "WATCH ADS";
            // The offsets add to the current anchored positions, so each further call shifts the
            // texts again.
            descriptionText1.rectTransform.anchoredPosition += Vector2.down * 42;

            descriptionText2.gameObject.SetActive(false);

            descriptionText3.rectTransform.anchoredPosition += Vector2.up * 25;

            installButton.gameObject.SetActive(false);
        }
    }
}
