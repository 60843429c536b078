// Replacement for Inventory Pro (Devdog.InventoryPro): InventoryItemBase, EquippableInventoryItem (finding the best slot of a character and equipping into it) and ItemRarity.
using UnityEngine;

namespace Devdog.InventoryPro
{
    /// <summary>A rarity of items: its name (the asset's name) and colour.</summary>
    public class ItemRarity : ScriptableObject
    {
        public Color color = Color.white;
    }

    /// <summary>
    /// An item: a component on its own GameObject, named by that GameObject. ID is the item's id in the
    /// database (copies made with Instantiate keep it). An item is held by at most one place at a time: an
    /// inventory (InventoryUI) or an equipment slot; a copy made with Instantiate is held nowhere.
    /// </summary>
    public class InventoryItemBase : MonoBehaviour
    {
        [SerializeField] uint id;
        public uint currentStackSize = 1;
        public ItemRarity rarity;
        public Sprite icon;

        internal sealed class Place
        {
            public InventoryUI inventory;
            public EquippableSlot slot;
        }

        // Readonly, so Instantiate leaves the copy's own (empty) place: where an item is held is not copied.
        internal readonly Place place = new Place();

        public uint ID { get { return id; } set { id = value; } }

        /// <summary>Takes the item out of the inventory or slot holding it.</summary>
        internal void Leave()
        {
            if (place.inventory != null) place.inventory.items.Remove(this);
            if (place.slot != null && place.slot.slot.item == this) place.slot.slot.item = null;
            place.inventory = null;
            place.slot = null;
        }
    }

    /// <summary>
    /// An item that can be equipped. equipmentType is matched against the equipment types a slot takes
    /// (see EquippableSlot).
    /// </summary>
    public class EquippableInventoryItem : InventoryItemBase
    {
        public string equipmentType = "";

        /// <summary>The first of the character's slots that takes this item and is empty, else the first that takes it; null when none does.</summary>
        public EquippableSlot GetBestEquipSlot(CharacterUI characterUI)
        {
            if (characterUI == null) return null;
            EquippableSlot firstTaking = null;
            foreach (EquippableSlot s in characterUI.equippableSlots)
            {
                if (s == null || !s.Takes(this)) continue;
                if (s.slot.item == null) return s;
                if (firstTaking == null) firstTaking = s;
            }
            return firstTaking;
        }

        /// <summary>
        /// Puts the item into the slot, taking it out of the inventory or slot it was in. An item already in
        /// the slot goes to the inventory this one came from, else to the current player's inventory (held
        /// nowhere when there is none). False when the slot is null or does not take the item.
        /// </summary>
        public bool Equip(EquippableSlot slot)
        {
            if (slot == null || !slot.Takes(this)) return false;
            if (slot.slot.item == this) return true;
            InventoryUI cameFrom = place.inventory;
            Leave();
            InventoryItemBase previous = slot.slot.item;
            if (previous != null)
            {
                previous.Leave();
                InventoryUI back = cameFrom != null ? cameFrom : InventoryManager.CurrentInventory();
                if (back != null) back.Hold(previous);
            }
            slot.slot.item = this;
            place.slot = slot;
            return true;
        }
    }
}
