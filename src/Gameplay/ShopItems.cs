using System.Collections.Generic;

namespace Gameplay
{
    /// <summary>
    /// The shop's catalogue and its item ids. Base items are the animals and their upgrades; special
    /// items are the consumables bought on the failure screen.
    /// </summary>
    public static class ShopItems
    {
        /// <summary>
        /// Ids exist for animals 1 to this number, so the garage can hold at most this many animals.
        /// </summary>
        public const int ANIMALS_COUNT = 5;

        /// <summary>
        /// The shop's names for the three upgrades: "speed" raises dash and "brakes" raises jump.
        /// </summary>
        private static readonly string[] UPGRADE_NAMES = { "controlability", "speed", "brakes" };
        private const int UPGRADE_LEVELS = 3;

        public static string GetIdForCar(int carNo)
        {
            return "car." + carNo;
        }

        /// <summary>
        /// For example animal 2, "speed", level 3 gives "car.2.upgrade.speed.3".
        /// </summary>
        public static string GetIdForUpgrade(int carNo, string upgradeName, int upgradeLevel)
        {
            return GetIdForCar(carNo) + ".upgrade." + upgradeName + "." + upgradeLevel;
        }

        public static string GetIdForRenewTime()
        {
            return "renew.time";
        }

        public static string GetIdForSkipLevel()
        {
            return "skip.level";
        }

        /// <summary>
        /// The first animal is owned from the start and costs nothing; each later one costs 1000
        /// more. An upgrade costs 100 per level per animal number, e.g. animal 2 level 3 costs 600.
        /// </summary>
        public static List<ShopItem> GetBaseShopItems()
        {
            List<ShopItem> items = new List<ShopItem>();
            for (int carNo = 1; carNo <= ANIMALS_COUNT; carNo++)
            {
                items.Add(new ShopItem(GetIdForCar(carNo), 1000 * (carNo - 1), carNo == 1 ? 1 : 0));

                foreach (string upgradeName in UPGRADE_NAMES)
                {
                    for (int level = 1; level <= UPGRADE_LEVELS; level++)
                    {
                        items.Add(new ShopItem(GetIdForUpgrade(carNo, upgradeName, level), 100 * level * carNo, 0));
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// Both consumables get dearer as the player completes quests.
        /// </summary>
        public static List<ShopItem> GetSpecialShopItems()
        {
            return new List<ShopItem>
            {
                new LevelDependentShopItem(GetIdForRenewTime(), 50, 0, 10),
                new LevelDependentShopItem(GetIdForSkipLevel(), 100, 0, 20)
            };
        }
    }
}
