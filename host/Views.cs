// The host's stand-in for what the scene's views hold beyond one placeholder a field: the sizes the
// code indexes and the controls that sit inside the group that hides them.
using System.Linq;
using GameUI;
using States;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Puts controls inside the groups that show or hide them, so Live and ShowValue, which check
    /// activeInHierarchy, treat a control as hidden whenever its group is.
    /// </summary>
    public static class Views
    {
        static readonly string[] UPGRADE_NAMES = { "controlability", "speed", "brakes" };

        public static void Fill(GameObject root)
        {
            TopBarController topBar = root.GetComponentInChildren<TopBarController>(true);
            // With the button moved into the area, turning the area off also takes the button out
            // of reach.
            Inside(topBar.addCoinsButton, topBar.addCoinsArea);

            GarageStateConnector garage = root.GetComponentInChildren<GarageStateConnector>(true);
            Inside(garage.buyCarPriceText, garage.buyButton.gameObject);
            // Each upgrade group gets children Level0 to Level3, and ShowValue reports the index
            // of the first active one.
            Levels(garage.controlabilityUpgradeGroup, garage.dashUpgradeGroup, garage.jumpUpgradeGroup);

            UpgradesStateConnector upgrades = root.GetComponentInChildren<UpgradesStateConnector>(true);
            // The controlability, dash and jump groups get buttons named from UPGRADE_NAMES 0, 1
            // and 2 in that order.
            upgrades.controlabilityUpgradeButtonsGroup = UpgradeButtons(upgrades, UPGRADE_NAMES[0]);
            upgrades.dashUpgradeButtonsGroup = UpgradeButtons(upgrades, UPGRADE_NAMES[1]);
            upgrades.jumpUpgradeButtonsGroup = UpgradeButtons(upgrades, UPGRADE_NAMES[2]);
            Levels(upgrades.controlabilityUpgradeBar, upgrades.dashUpgradeBar, upgrades.jumpUpgradeBar);

            SuccessStateConnector success = root.GetComponentInChildren<SuccessStateConnector>(true);
            // A Text inside the time object makes ShowValue print that object as a group showing
            // its text.
            Scenes.Child(success.timeGameObject, "Time").AddComponent<Text>();
            AnimatedTextCounter counter = Scenes.Child(success.coinsGameObject, "Coins").AddComponent<AnimatedTextCounter>();
            counter.text = counter.gameObject.AddComponent<Text>();
            // The leaderboard button is hidden along with its group.
            Inside(success.leaderboardButton, success.leaderboardGroupButton);

            FailureStateConnector failure = root.GetComponentInChildren<FailureStateConnector>(true);
            Inside(failure.skipButton, failure.skipGameObject);
            // The skip button and its price share skipGameObject, and the buy button and its two
            // texts share buyGroupGameObject.
            Inside(failure.skipPriceText, failure.skipGameObject);
            Inside(failure.buyButton, failure.buyGroupGameObject);
            Inside(failure.priceText, failure.buyGroupGameObject);
            Inside(failure.buyText, failure.buyGroupGameObject);

            RateUsStateConnector rateUs = root.GetComponentInChildren<RateUsStateConnector>(true);
            // Five buttons named Star1 to Star5, in order, so starButtons[0] is Star1.
            rateUs.starButtons = Enumerable.Range(1, 5).Select(star => NewButton(rateUs, "Star" + star)).ToArray();

            ChooseQuestStateConnector chooseQuest = root.GetComponentInChildren<ChooseQuestStateConnector>(true);
            for (int id = 1; id <= 3; id++)
            {
                // Quest sprites with IDs 1 to 3, each named after its ID.
                chooseQuest.questSprites.Add(new QuestSprite { ID = id, sprite = new Sprite { name = "Quest" + id } });
            }
        }

        static void Inside(Component control, GameObject group)
        {
            // Local position is kept, as in Scenes.Child.
            control.transform.SetParent(group.transform, false);
        }

        static Button NewButton(Component parent, string name)
        {
            GameObject button = Scenes.Child(parent.gameObject, name);
            // Each button gets an Image next to the Button.
            button.AddComponent<Image>();
            return button.AddComponent<Button>();
        }

        /// <summary>
        /// One child a level, 0 to 3.
        /// </summary>
        static void Levels(params RectTransform[] groups)
        {
            foreach (RectTransform group in groups)
            {
                // Four children per group, Level0 to Level3, all left active.
                for (int level = 0; level <= 3; level++)
                {
                    Scenes.Child(group.gameObject, "Level" + level);
                }
            }
        }

        /// <summary>
        /// The buttons of levels 1 to 3 of one upgrade, each with its item showing the price or the owned mark.
        /// </summary>
        static Button[] UpgradeButtons(Component connector, string upgradeName)
        {
            Button[] buttons = new Button[3];
            for (int i = 0; i < buttons.Length; i++)
            {
                // Buttons are named after the upgrade and level, such as "speed1" to "speed3",
                // with the item one level below each so ShowValue finds it with
                // GetComponentInChildren.
                buttons[i] = NewButton(connector, upgradeName + (i + 1));
                UpgradeItemController item = Scenes.Child(buttons[i].gameObject, "Item").AddComponent<UpgradeItemController>();
                item.upgradeName = upgradeName;
                item.upgradeLevel = i + 1;
                // Inspector.Fill runs after upgradeName and upgradeLevel are set.
                Inspector.Fill(item);
            }
            return buttons;
        }
    }
}
