using Common.Managers;

namespace Gameplay
{
    /// <summary>
    /// Shop item whose price grows with the player's level, the number of quests completed: with
    /// base price 50 and multiplier 10, the price after 3 quests is 80.
    /// </summary>
    public class LevelDependentShopItem : ShopItem
    {
        public int levelToPriceMultiplier;

        public LevelDependentShopItem(string id, int defaultPrice, int ownedOnStart, int levelToPriceMultiplier)
            : base(id, defaultPrice, ownedOnStart)
        {
            this.levelToPriceMultiplier = levelToPriceMultiplier;
        }

        public override int price
        {
            get
            {
                int level = Manager.Get<QuestsManager>().GetQuestsCompletedCount();
                return basePrice + levelToPriceMultiplier * level;
            }
        }
    }
}
