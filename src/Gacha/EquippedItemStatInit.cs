/*
 * Rebuilds an actor's bonus attribute values from its equipped items. On Start, a coroutine waits
 * for the actor class and two frames, then zeroes the simple bonus of every attribute that is not
 * excluded. It then waits for the character UI whose collection name matches the actor's name to
 * become active. For each equipped item it loads that item's actor by item name, waits for its
 * class, and adds each attribute value that is not excluded as a bonus on the matching actor
 * attribute. It ends by firing OnInited and sending EquippedItemStatInited.
 */
using Devdog.InventoryPro;
using plyGame;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Gacha {

    public class EquippedItemStatInit : MonoBehaviour{

        [SerializeField] protected Actor actor;
        [SerializeField] protected List<string> excludeAttributes;

        public UnityEvent OnInited;

        void Start () {
            StartCoroutine (CoStart ());
        }

        void OnEnable () {

        }
        /// <summary>
        /// Clearing first keeps a rerun from stacking bonuses left by an earlier run.
        /// </summary>
        protected void ClearActorBonusValues () {
            foreach (ActorAttribute att in actor.actorClass.attributes) {
                // Exclusions match the attribute ident, here and in the summing loop.
                if (excludeAttributes.Exists (x => x == att.def.ident)) {
                    continue;
                }
                
                ActorAttribute attribute = actor.actorClass.GetAttribute (att.def.ident);
                attribute.SetSimpleBonus (0);

                
            }
        }
        IEnumerator CoStart () {
            yield return new WaitUntil (() => actor.actorClass != null);
            yield return null;
            yield return null;

            //Set all equippped item on actor here.
            ClearActorBonusValues ();
            CharacterUI charUI = PlayerInventoryManager.instance.GetCharacterUI (actor.Name ());
            yield return new WaitUntil (() => charUI.gameObject.activeSelf);
            yield return null;
            EquippableSlot[] slots = charUI.equippableSlots;
            foreach (EquippableSlot slot in slots) {
                // Empty slots are skipped.
                UpgradeableItem item = (UpgradeableItem) slot.slot.item;
                if (item == null) {
                    continue;
                }

                Actor itemActor = ActorItemManager.instance.Load (item.name);
                yield return new WaitUntil (() => itemActor.actorClass != null);
                yield return null;
                foreach (ActorAttribute att in itemActor.actorClass.attributes) {
                    if (excludeAttributes.Exists (x => x == att.def.ident)) {
                        continue;
                    }

                    ActorAttribute attribute = actor.actorClass.GetAttribute (att.def.ident);
                    // Bonuses from several items add up: two items with Attack 5 and 3 give a
                    // bonus of 8.
                    attribute.ChangeSimpleBonus ((int)att.Value);
                    Debug.Log ("ChangeSimpleBonus: " + att.def.ident + " " + (int) att.Value);

                }
            }

            if (OnInited != null) {
                OnInited.Invoke ();
            }

            com.ootii.Messages.MessageDispatcher.SendMessage ("EquippedItemStatInited", 0);
        }

        /// <summary>
        /// Reruns the whole rebuild, including the clearing step, whatever items were passed in.
        /// </summary>
        void CharacterUI_ItemEquipped (System.Collections.IEnumerable items, uint amount, bool cameFromCollection) {
            StartCoroutine (CoStart ());    
        }
    }
}
