using System.Collections.Generic;
using Common.Managers;
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Shop item.
    /// </summary>
    public class ShopItem
    {
        public string id = string.Empty;
        public int basePrice = 1;

        public int ownedCount;

        public ShopItem(string id, int defaultPrice, int ownedOnStart)
        {
            this.id = id;
            basePrice = defaultPrice;
            ownedCount = ownedOnStart;
        }

        public virtual int price
        {
            get
            {
                return basePrice;
            }
        }
    }
    
    /// <summary>
    /// Manages the shop.
    /// </summary>
    /// <seealso cref="Common.Managers.Manager" />
    /// <seealso cref="Manager" />
    public class ShopManager : Manager
    {
        /// <summary>
        /// Item ids must be unique across base and special items, because Dictionary.Add throws on
        /// a duplicate key.
        /// </summary>
        private Dictionary<string, ShopItem> idToShopItem = new Dictionary<string, ShopItem>();
        /// <summary>
        /// This is set by any change and cleared in OnGUI after saving, so several changes in one
        /// frame cause only one write.
        /// </summary>
        private bool prefsDirty;


        public override void Init()
        {
            // The dictionary must be filled before loading, since loading only visits items that
            // are already in it.
            PrepareShopItemDictionary();
            LoadOwnedCountsFromPlayerPrefs();
        }

        /// <summary>
        /// An unknown id throws KeyNotFoundException here and in every other lookup by id.
        /// </summary>
        public void SetPrice(string itemId, int price)
        {
            idToShopItem[itemId].basePrice = price;
            // This marks the prefs dirty, but only owned counts are saved, so prices are not
            // written.
            prefsDirty = true;
        }
        
        /// <summary>
        /// The item must be a LevelDependentShopItem; for any other item the cast gives null and
        /// the assignment throws.
        /// </summary>
        public void SetLevelDependentMultiplier(string itemId, int multiplier)
        {
            (idToShopItem[itemId] as LevelDependentShopItem).levelToPriceMultiplier = multiplier;
            prefsDirty = true;
        }

        public int GetPrice(string itemId)
        {
            return idToShopItem[itemId].price;
        }

        /// <summary>
        /// How many of this item does the player own.
        /// </summary>
        /// <param name="itemId">Item's id.</param>
        /// <returns>How many copies of that item a player owns.</returns>
        private int OwnedCount(string itemId)
        {
            return idToShopItem[itemId].ownedCount;
        }

        /// <summary>
        /// Does the player have >0 copies.
        /// </summary>
        /// <param name="itemId">Item's id.</param>
        /// <returns>True if player owns at least one copy of that item, otherwise false.</returns>
        public bool Owns(string itemId)
        {
            return OwnedCount(itemId) > 0;
        }

        /// <summary>
        /// Add owned item - increases its count by one.
        /// </summary>
        /// <param name="itemId">Item's id.</param>
        public void AddOwned(string itemId)
        {
            idToShopItem[itemId].ownedCount++;
            prefsDirty = true;
        }

        /// <summary>
        /// Removes owned item - descreases its count by one.
        /// </summary>
        /// <param name="itemId">Item's id.</param>
        public void RemoveOwned(string itemId)
        {
            // Nothing stops the count from going below zero, and Owns treats zero or less as not
            // owned.
            idToShopItem[itemId].ownedCount--;
            prefsDirty = true;
        }

        private void PrepareShopItemDictionary()
        {
            idToShopItem.Clear();
            foreach (var shopItem in ShopItems.GetBaseShopItems())
                idToShopItem.Add(shopItem.id, shopItem);
            foreach (var specialShopItem in ShopItems.GetSpecialShopItems())
                idToShopItem.Add(specialShopItem.id, specialShopItem);
        }

        private void LoadOwnedCountsFromPlayerPrefs()
        {
            foreach (var itemPair in idToShopItem)
                itemPair.Value.ownedCount = PlayerPrefs.GetInt("owned." + itemPair.Key, itemPair.Value.ownedCount);
        }

        private void SaveOwnedCountsToPlayerPrefs()
        {
            foreach (var itemPair in idToShopItem)
                PlayerPrefs.SetInt("owned." + itemPair.Key, itemPair.Value.ownedCount);
        }

        /// <summary>
        /// Saving runs in OnGUI, so it only happens on frames where OnGUI is called.
        /// </summary>
        void OnGUI()
        {
            if (prefsDirty)
            {
                prefsDirty = false;
                SaveOwnedCountsToPlayerPrefs();
            }
        }

        /// <summary>
        /// Tries to buy item. If player has enough money, he will lose coins and the item will be added to his collection.
        /// </summary>
        /// <param name="itemId">Item's id.</param>
        /// <returns>True if player bought that item, otherwise false.</returns>
        public bool TryToBuy(string itemId)
        {
            int price = GetPrice(itemId);
            // A price equal to the player's coins is still affordable; on failure nothing changes.
            if (PlayerData.coins >= price)
            {
                PlayerData.coins -= price;
                AddOwned(itemId);
                Manager.Get<StatsManager>().ItemBought(itemId, 1);
                return true;
            }

            return false;
        }
    }
}
