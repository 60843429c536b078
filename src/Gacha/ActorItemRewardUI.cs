/*
 * Shows an actor item won as a reward, then plays out its experience gain. Repaint adds the item
 * to the inventory if no copy exists yet and shows either a new-item marker or the amount. It also
 * stores the id and amount and repaints the linked ActorItem. StartAnimation must come after
 * Repaint because it reads that stored id and amount. It then grants experience one point at a
 * time, redrawing the bar for each point. When done it saves the game session, sends
 * ACTOR_ITEM_UPDATED with the id and fires OnFinished.
 */
using System.Collections;
using System.Collections.Generic;
using Devdog.InventoryPro;
using plyGame;
using UnityEngine;
using UnityEngine.Events;
using GarleLin;
using Devdog.General;
using TMPro;

namespace Gacha {
    public class ActorItemRewardUI : MonoBehaviour{

        [SerializeField] RectTransform newItem;
        [SerializeField] FormattedText amountText;
        /// <summary>
        /// Pause after each point, added to the fixed half-second wait.
        /// </summary>
        [SerializeField] float updateExperienceDelay;
        [SerializeField] float barSmoothDuration;
        [SerializeField] ActorItem actorItem;
        protected int amount;
        protected string itemId;
        protected bool isFinishedBarSmooth;

        public UnityEvent OnFinished;
        public RepaintEvent OnRepaint;

        [System.Serializable]
        public class RepaintEvent : UnityEvent<string>{
        }
        
        /// <summary>
        /// Returns true only when the item is added as new. It returns false when the id is
        /// unknown, or when a copy already exists in the inventory or in any player's character UI.
        /// </summary>
        protected bool AddItemCollection(string id){
            Debug.Log ("Add-Item: " + id);
            List<InventoryItemBase> itemList = new List<InventoryItemBase>();
            itemList.AddRange (ManagerBase<ItemManager>.instance.sceneItemDatabase.items);
            UpgradeableItem item = (UpgradeableItem) itemList.Find (x => x.name == id);
            if (item == null) {
                Debug.Log ("inventory-pro-item is null: " + id);
                return false;
            }
            
            // Works on a copy under this object with a stack size of 1, leaving the database entry
            // unchanged; the copy is destroyed on each path where it is not added.
            item = Instantiate (item, transform);
            item.currentStackSize = (uint)1;

            InventoryItemBase foundInventoryItem = InventoryManager.Find (item.ID);
            if (foundInventoryItem == null) {
                if (!PlayerInventoryManager.instance.Exists (item.ID)) {
                    InventoryManager.AddItem (item, (InventoryItemBase)null, true);
                    return true;
                }
                else { Destroy (item.gameObject); return false; }
            } else {
                Destroy (item.gameObject);
                return false;
            }
        }
        
        public void StartAnimation(){
            StartCoroutine (CoExperience (itemId, amount));
        }

        public void BarFinished () {
            isFinishedBarSmooth = true;
        }

        IEnumerator CoExperience (string id, int amount) {
            Actor actor = ActorItemManager.instance.Load(id);
            yield return new WaitUntil (() => actor.actorClass != null);

            int add = amount;
            // Each pass adds one point, so amount 3 takes about 3 × (0.5 + updateExperienceDelay)
            // seconds unless max level is reached first.
            while (add > 0) {
                ActorAttribute exp = actor.actorClass.XP;
                if (actor.actorClass.maxLevel == actor.actorClass.currLevel) {
                    // At max level the remaining points are dropped and the full-bar view is
                    // drawn.
                    actorItem.Repaint ();
                    break;
                }
                int expNextLevel = (actor.actorClass.LevelToXP (actor.actorClass.currLevel + 1) - actor.actorClass.LevelToXP (actor.actorClass.currLevel));
                int currentExp = (int)exp.Value - actor.actorClass.LevelToXP (actor.actorClass.currLevel);
                isFinishedBarSmooth = false;
                // The bar is drawn one point ahead first, then the point is actually added after
                // half a second.
                actorItem.RepaintBar (currentExp + 1, expNextLevel, true);
                yield return new WaitForSeconds (0.5f);
                // Adding the point can raise the level; the next pass recomputes the span from the
                // new currLevel.
                exp.ChangeBaseValueBy (1);
                actorItem.Repaint ();
                yield return new WaitForSeconds (updateExperienceDelay);
                add--;
            }

            // Runs even when the loop stopped early or amount was 0.
            GameGlobal.SaveGameSession ();
            com.ootii.Messages.MessageDispatcher.SendMessageData("ACTOR_ITEM_UPDATED", id);
            if (OnFinished != null) {
                OnFinished.Invoke ();
            }
        }

        public void Repaint(string id, int amount){
            bool isNew = AddItemCollection(id);
            
            // A new item shows only the marker; a duplicate shows the amount text instead.
            if (isNew) {
                amountText.gameObject.SetActive(false);
                newItem.gameObject.SetActive(true);
            } else {
                amountText.gameObject.SetActive (true);
                amountText.SetText (amount);
                newItem.gameObject.SetActive (false);
            }

            this.amount = amount;
            itemId = id;
            
            // The reward id is looked up as an inventory item name here, as it is in
            // AddItemCollection.
            actorItem.Repaint (id);

            if (OnRepaint != null) {
                OnRepaint.Invoke (id);
            }
        }
    }
}
