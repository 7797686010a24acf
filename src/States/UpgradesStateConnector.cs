/*
 * Holds the upgrade screen's three button groups and three level bars, one of each per upgrade
 * kind. Awake refreshes every button's price and status. It then wires nine buttons to
 * onClickUpgradeButton, each with a fixed upgrade name and a level from 1 to 3. The owning state
 * calls UpdateUpgradesStatus after purchases and UpdateUpgradeLevels to leave exactly one level
 * marker active on each bar.
 */
using Common.Managers.States.UI;
using UnityEngine;
using UnityEngine.UI;

namespace States
{
    public class UpgradesStateConnector : UIConnector
    {
        // Connector interactions
        //////////////////////////////
        public Button[] controlabilityUpgradeButtonsGroup;
        public Button[] dashUpgradeButtonsGroup;
        public Button[] jumpUpgradeButtonsGroup;

        /// <summary>
        /// Each bar's children act as level markers, selected by position through GetChild.
        /// </summary>
        public RectTransform controlabilityUpgradeBar;
        public RectTransform dashUpgradeBar;
        public RectTransform jumpUpgradeBar;

        public delegate void OnClickButton(string upgradeName, int upgradeLevelNo);

        public OnClickButton onClickUpgradeButton;

        // Regular methods
        //////////////////////////////
        private void Awake()
        {
            UpdateUpgradesPrices();
            UpdateUpgradesStatus();

            // The level passed is fixed by the button's position in the array, not read from the
            // button itself.
            controlabilityUpgradeButtonsGroup[0].onClick.AddListener(delegate
            {
                onClickUpgradeButton("controlability", 1);
            });

            controlabilityUpgradeButtonsGroup[1].onClick.AddListener(delegate
            {
                onClickUpgradeButton("controlability", 2);
            });

            controlabilityUpgradeButtonsGroup[2].onClick.AddListener(delegate
            {
                onClickUpgradeButton("controlability", 3);
            });

			// do to common/official interface is named as "speed"

            dashUpgradeButtonsGroup[0].onClick.AddListener(delegate
            {
                onClickUpgradeButton("speed", 1);
            });

            dashUpgradeButtonsGroup[1].onClick.AddListener(delegate
            {
                onClickUpgradeButton("speed", 2);
            });

            dashUpgradeButtonsGroup[2].onClick.AddListener(delegate
            {
                onClickUpgradeButton("speed", 3);
            });

			// do to common/official interface is named as "brakes"

            jumpUpgradeButtonsGroup[0].onClick.AddListener(delegate
            {
                onClickUpgradeButton("brakes", 1);
            });

            jumpUpgradeButtonsGroup[1].onClick.AddListener(delegate
            {
                onClickUpgradeButton("brakes", 2);
            });

            jumpUpgradeButtonsGroup[2].onClick.AddListener(delegate
            {
                onClickUpgradeButton("brakes", 3);
            });
        }

		private void UpdateUpgradesPrices()
		{
			foreach (Button button in controlabilityUpgradeButtonsGroup)
			{
				// Each button needs an UpgradeItemController on itself or on a child;
				// GetComponentInChildren returns the first one found.
				button.GetComponentInChildren<UpgradeItemController>().SetPrice();
			}

			foreach (Button button in dashUpgradeButtonsGroup)
			{
				button.GetComponentInChildren<UpgradeItemController>().SetPrice();
			}

			foreach (Button button in jumpUpgradeButtonsGroup)
			{
				button.GetComponentInChildren<UpgradeItemController>().SetPrice();
			}
		}

        public void UpdateUpgradesStatus()
        {
            foreach (Button button in controlabilityUpgradeButtonsGroup)
            {
                // Refreshes status only; prices are set just once, in Awake.
                button.GetComponentInChildren<UpgradeItemController>().SetStatus();
            }

            foreach (Button button in dashUpgradeButtonsGroup)
            {
                button.GetComponentInChildren<UpgradeItemController>().SetStatus();
            }

            foreach (Button button in jumpUpgradeButtonsGroup)
            {
                button.GetComponentInChildren<UpgradeItemController>().SetStatus();
            }
        }

        public void UpdateUpgradeLevels(Animals.Upgrades.UpgradesConfig upgradesConfig)
        {
            ResetUpgradeLevels();

            // The upgrade value is used directly as a child index, so level 0 shows the first
            // child and, e.g., controlability 2 activates the third marker; a bar needs a child
            // for every value it can show.
            controlabilityUpgradeBar.GetChild(upgradesConfig.controlability).gameObject.SetActive(true);
            // dashMultiplier and jumpForce serve as child indices in the same way for their bars.
            dashUpgradeBar.GetChild(upgradesConfig.dashMultiplier).gameObject.SetActive(true);
            jumpUpgradeBar.GetChild(upgradesConfig.jumpForce).gameObject.SetActive(true);
        }

        private void ResetUpgradeLevels()
        {
            // Every marker is deactivated first, so a lower level or a switch to another animal
            // leaves no stale marker active.
            foreach (Transform child in controlabilityUpgradeBar)
            {
                child.gameObject.SetActive(false);
            }

            foreach (Transform child in dashUpgradeBar)
            {
                child.gameObject.SetActive(false);
            }

            foreach (Transform child in jumpUpgradeBar)
            {
                child.gameObject.SetActive(false);
            }
        }
    }
}
