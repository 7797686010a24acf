/*
 * Holds the garage UI references. In Start, each button click is forwarded to a delegate field
 * that the garage state assigns. UpdateBottomButtons switches between the play and upgrade buttons
 * and the buy button with its price. UpdateUpgradeLevels shows one level marker in each upgrade
 * group.
 */
using UnityEngine;
using UnityEngine.UI;
using Animals.Upgrades;
using Common.Managers.States.UI;

namespace States
{
    public class GarageStateConnector : UIConnector
    {
        public delegate void OnClickButton();

        public GameUI.SimpleRepeatButton rotateCarRepeatButton;
        public Button playButton;
        public Button upgradeButton;
        public Button buyButton;
        public Button achievementsButton;

        public RectTransform controlabilityUpgradeGroup;
        public RectTransform dashUpgradeGroup;
        public RectTransform jumpUpgradeGroup;
        public Text buyCarPriceText;

        public OnClickButton onClickPlayButton;
        public OnClickButton onClickUpgradeButton;
        public OnClickButton onClickBuyButton;
        public OnClickButton onClickAchievementsButton;

        void Start()
		{
            // The lambdas read the delegate fields at click time, so the fields may be assigned
            // after Start; a click while a field is still null throws.
            playButton.onClick.AddListener(() => { onClickPlayButton(); });
            upgradeButton.onClick.AddListener(() => { onClickUpgradeButton(); });
            buyButton.onClick.AddListener(() => { onClickBuyButton(); });
            achievementsButton.onClick.AddListener(() => { onClickAchievementsButton(); });
		}

        /// <summary>
        /// A bought animal gets play and upgrade; an unbought one gets only buy. The price text is
        /// written only in the unbought case.
        /// </summary>
        public void UpdateBottomButtons(bool isBought, int price)
        {
            if (isBought)
            {
                playButton.gameObject.SetActive(true);
                upgradeButton.gameObject.SetActive(true);
                buyButton.gameObject.SetActive(false);
            }
            else
            {
                playButton.gameObject.SetActive(false);
                upgradeButton.gameObject.SetActive(false);
                buyButton.gameObject.SetActive(true);
                buyCarPriceText.text = price.ToString();
            }
        }

        /// <summary>
        /// Each group's children are level markers indexed from 0, so a controlability of 2 shows
        /// the third child. A level at or above the group's child count makes GetChild throw.
        /// </summary>
        public void UpdateUpgradeLevels(UpgradesConfig upgradesConfig)
        {
            ResetUpgradeLevels();
            controlabilityUpgradeGroup.GetChild(upgradesConfig.controlability).gameObject.SetActive(true);
            dashUpgradeGroup.GetChild(upgradesConfig.dashMultiplier).gameObject.SetActive(true);
            jumpUpgradeGroup.GetChild(upgradesConfig.jumpForce).gameObject.SetActive(true);
        }

        /// <summary>
        /// Hides every marker first, so only the three chosen by UpdateUpgradeLevels stay visible.
        /// </summary>
        void ResetUpgradeLevels()
        {
            foreach (Transform child in controlabilityUpgradeGroup)
            {
                child.gameObject.SetActive(false);
            }

            foreach (Transform child in dashUpgradeGroup)
            {
                child.gameObject.SetActive(false);
            }

            foreach (Transform child in jumpUpgradeGroup)
            {
                child.gameObject.SetActive(false);
            }
        }
    }
}
