/*
 * Equips the item in the linked slot into the best-fitting equipment slot of the current player's
 * character UI; if no slot fits, it logs and stops.
 */
using Devdog.InventoryPro;
using UnityEngine;

namespace Gacha {
    public class InventoryItemEquipper : MonoBehaviour{

        public UpgradeableItemCollectionSlot itemSlot;

        public void Equip(){
            // The cast requires the slot to hold an equippable item.
            EquippableInventoryItem item = (EquippableInventoryItem) itemSlot.item;
            EquippableSlot equippableSlot = item.GetBestEquipSlot (PlayerInventoryManager.instance.GetCurrent ().characterUI);

            if (equippableSlot == null) {
                Debug.Log ("Best-equip-slot is null");
                return;
            }

            item.Equip (equippableSlot);
        }
    }
}
