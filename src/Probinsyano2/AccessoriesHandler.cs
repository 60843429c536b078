/*
 * Copies bonus stats from the items equipped on a named character screen into CoreGameKit world
 * variables, then raises OnInitializeFinished. InitializeAccessories is the entry point. In the
 * Tutorial level it signals completion at once. Otherwise a coroutine waits for the character UI
 * to be active and for each item's Actor to load before reading its attributes, so
 * OnInitializeFinished fires only after the copying is done.
 */
using DarkTonic.CoreGameKit;
using Devdog.InventoryPro;
using Gacha;
using plyGame;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Probinsyano2 {
    public class AccessoriesHandler : MonoBehaviour {

        [SerializeField]
        private string characterUIName;
        [SerializeField]
        private UnityEvent OnInitializeFinished;

        private void Start() {
        }

        public void InitializeAccessories() {
            if(MadLevelManager.MadLevel.currentLevelName != "Tutorial") {
                StartCoroutine(Initialize());
            } else {
                OnInitializeFinished.Invoke();
            }
        }

        private IEnumerator Initialize() {
            yield return null;
        
            CharacterUI charUI = PlayerInventoryManager.instance.GetCharacterUI(characterUIName);

            // The slots are read only once the character UI object is active, and the coroutine
            // waits here until then.
            yield return new WaitUntil(() => charUI.gameObject.activeSelf);

            EquippableSlot[] slots = charUI.equippableSlots;

            foreach(EquippableSlot e in slots) {
                UpgradeableItem item = (UpgradeableItem)e.slot.item; 

                // Empty slots are skipped.
                if(item == null) {
                    continue;
                }

                Actor itemActor = ActorItemManager.instance.Load(item.name);
                // Waits until the loaded Actor has its actorClass, then two more frames, before
                // its attributes are read.
                yield return new WaitUntil(() => itemActor.actorClass != null);

                yield return null;
                yield return null;

                // Each matching attribute overwrites its world variable rather than adding to it.
                // If two equipped items carry the same ident, for example ammo 5 and then ammo 10,
                // the later slot's 10 is what remains. The coins ident feeds BonusFinalStars.
                foreach(ActorAttribute a in itemActor.actorClass.attributes) {
                    if(a.def.ident ==  "powerupDropRate") {
                        WorldVariableTracker.GetWorldVariable("BonusPowerupChance").CurrentFloatValue = a.Value;
                    }

                    if(a.def.ident == "ammo") {
                        WorldVariableTracker.GetWorldVariable("BonusMaxAmmo").CurrentFloatValue = a.Value;
                    }

                    if(a.def.ident == "coins") {
                        WorldVariableTracker.GetWorldVariable("BonusFinalStars").CurrentFloatValue = a.Value;
                    }

                    if(a.def.ident == "baseStreak") {
                        WorldVariableTracker.GetWorldVariable("BonusStreak").CurrentFloatValue = a.Value;
                    }

                    if(a.def.ident == "finalScore") {
                        WorldVariableTracker.GetWorldVariable("BonusFinalScore").CurrentFloatValue = a.Value;
                    }
                }
            }

            yield return null;
            // Invoked one frame after the last slot is handled.
            OnInitializeFinished.Invoke();
            yield return null;
        }
    }
}
