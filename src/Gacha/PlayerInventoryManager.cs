/*
 * Keeps the scene's list of player inventories and the index of the current one. Switch makes one
 * the current player in Inventory Pro and records its index. Exists searches every player's
 * character UI by item id, and GetCharacterUI matches by collection name, returning the first
 * match or null.
 */
using Devdog.General;
using Devdog.InventoryPro;
using System.Collections.Generic;
using UnityEngine;

namespace Gacha {
    public class PlayerInventoryManager : SceneSingleton<PlayerInventoryManager>{

        [SerializeField] protected List<InventoryPlayer> playerInventories;
        /// <summary>
        /// Index into playerInventories that GetCurrent reads, so it must stay within the list.
        /// </summary>
        [SerializeField] protected int current;

        public void Switch(int index){
            InventoryPlayerManager.instance.SetPlayerAsCurrentPlayer (playerInventories [index]);
            current = index;
        }

        public bool Exists(uint itemId){
            foreach (InventoryPlayer player in playerInventories) {
                InventoryItemBase foundItem = player.characterUI.Find (itemId);
                if (foundItem != null) {
                    return true;
                }
            }

            return false;
        }

        public CharacterUI GetCharacterUI(string id){
            foreach (InventoryPlayer player in playerInventories) {
                if (player.characterUI.collectionName == id) {
                    return player.characterUI;
                }
            }
            return null;
        }

        public InventoryPlayer GetCurrent(){
            return playerInventories [current];
        }
    }
}
