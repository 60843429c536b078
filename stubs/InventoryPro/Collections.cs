// Replacement for Inventory Pro (Devdog.InventoryPro): the item collections - ItemCollectionBase, InventoryUI (an inventory's items), CharacterUI (a character's equipment slots), EquippableSlot and its ItemCollectionSlotUIBase; drawing them is the UI's.
using System.Collections.Generic;
using UnityEngine;

namespace Devdog.InventoryPro
{
    /// <summary>A named collection of items.</summary>
    public abstract class ItemCollectionBase : MonoBehaviour
    {
        public string collectionName = "";

        /// <summary>The first item held with this id, or null.</summary>
        public abstract InventoryItemBase Find(uint itemID);
    }

    /// <summary>An inventory: the items it holds, in the order they came in (InventoryManager.AddItem adds to the current player's).</summary>
    public class InventoryUI : ItemCollectionBase
    {
        public List<InventoryItemBase> items = new List<InventoryItemBase>();

        public override InventoryItemBase Find(uint itemID)
        {
            foreach (InventoryItemBase i in items)
                if (i != null && i.ID == itemID) return i;
            return null;
        }

        internal void Hold(InventoryItemBase item)
        {
            item.Leave();
            items.Add(item);
            item.place.inventory = this;
        }
    }

    /// <summary>A character's equipment: Find looks at the items in its equippable slots.</summary>
    public class CharacterUI : ItemCollectionBase
    {
        public EquippableSlot[] equippableSlots = new EquippableSlot[0];

        public override InventoryItemBase Find(uint itemID)
        {
            foreach (EquippableSlot s in equippableSlots)
            {
                if (s == null) continue;
                InventoryItemBase i = s.slot.item;
                if (i != null && i.ID == itemID) return i;
            }
            return null;
        }
    }

    /// <summary>The slot of a collection, with the item in it (null when empty).</summary>
    public class ItemCollectionSlotUIBase : MonoBehaviour
    {
        sealed class Content { public InventoryItemBase item; }

        // Readonly, so Instantiate leaves the copy's slot empty: what a slot holds is not copied.
        readonly Content content = new Content();

        public virtual InventoryItemBase item { get { return content.item; } set { content.item = value; } }
    }

    /// <summary>
    /// An equipment slot of a character. equipmentTypes are the equipment types it takes (an item's
    /// equipmentType must be among them); a slot that lists none takes any item. slot is the
    /// ItemCollectionSlotUIBase on the same GameObject, added when there is none (as RequireComponent would).
    /// </summary>
    public class EquippableSlot : MonoBehaviour
    {
        public string[] equipmentTypes = new string[0];

        public ItemCollectionSlotUIBase slot
        {
            get
            {
                ItemCollectionSlotUIBase s = GetComponent<ItemCollectionSlotUIBase>();
                return s != null ? s : gameObject.AddComponent<ItemCollectionSlotUIBase>();
            }
        }

        internal bool Takes(EquippableInventoryItem item)
        {
            if (equipmentTypes == null || equipmentTypes.Length == 0) return true;
            return System.Array.IndexOf(equipmentTypes, item.equipmentType) >= 0;
        }
    }
}
