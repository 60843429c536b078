// Replacement for Inventory Pro (Devdog.InventoryPro): ItemManager and its ItemDatabase, InventoryPlayer, InventoryPlayerManager (the current player) and InventoryManager (finding and adding items in the current player's inventory).
using UnityEngine;
using Devdog.General;

namespace Devdog.InventoryPro
{
    /// <summary>The items the game knows, as the prefabs to copy from.</summary>
    public class ItemDatabase : ScriptableObject
    {
        public InventoryItemBase[] items = new InventoryItemBase[0];
    }

    /// <summary>The scene's item manager; sceneItemDatabase is an empty database until the scene gives one.</summary>
    public class ItemManager : ManagerBase<ItemManager>
    {
        public ItemDatabase sceneItemDatabase;

        protected override void Awake()
        {
            base.Awake();
            if (sceneItemDatabase == null) sceneItemDatabase = ScriptableObject.CreateInstance<ItemDatabase>();
        }
    }

    /// <summary>A player: the character's equipment (characterUI) and the inventory items are added to.</summary>
    public class InventoryPlayer : MonoBehaviour
    {
        public CharacterUI characterUI;
        public InventoryUI inventory;
    }

    /// <summary>The scene's player manager: which player is the current one.</summary>
    public class InventoryPlayerManager : ManagerBase<InventoryPlayerManager>
    {
        public InventoryPlayer currentPlayer;

        public void SetPlayerAsCurrentPlayer(InventoryPlayer player) { currentPlayer = player; }
    }

    /// <summary>The current player's inventory (see InventoryPlayerManager): finding items in it and adding items to it.</summary>
    public static class InventoryManager
    {
        internal static InventoryUI CurrentInventory()
        {
            InventoryPlayerManager manager = InventoryPlayerManager.instance;
            if (manager == null || manager.currentPlayer == null) return null;
            return manager.currentPlayer.inventory;
        }

        /// <summary>The first item with this id in the current player's inventory, or null (also when there is no current player).</summary>
        public static InventoryItemBase Find(uint itemID)
        {
            InventoryUI inventory = CurrentInventory();
            return inventory == null ? null : inventory.Find(itemID);
        }

        /// <summary>
        /// Adds the item to the current player's inventory, taking it out of any place that held it. When
        /// stackOnto is an item with the same ID in that inventory, the item's stack is added to it instead
        /// (the item itself is not held). False when there is no item or no current player's inventory.
        /// repaint is for the UI, which draws nothing here.
        /// </summary>
        public static bool AddItem(InventoryItemBase item, InventoryItemBase stackOnto = null, bool repaint = true)
        {
            InventoryUI inventory = CurrentInventory();
            if (item == null) return false;
            if (inventory == null)
            {
                Debug.LogWarning("InventoryManager: there is no current player's inventory to add " + item.name + " to.");
                return false;
            }
            if (stackOnto != null && stackOnto != item && stackOnto.ID == item.ID && stackOnto.place.inventory == inventory)
            {
                item.Leave();
                stackOnto.currentStackSize += item.currentStackSize;
                return true;
            }
            inventory.Hold(item);
            return true;
        }
    }
}
