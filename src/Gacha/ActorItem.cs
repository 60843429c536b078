/*
 * Shows an actor's level and progress toward the next level on optional text, energy-bar and
 * status-bar widgets. A name leads to a scene database item, the item leads to an actor loaded
 * through ActorItemManager, and a coroutine waits for the actor's class plus two frames before
 * computing progress. The computed current and max values go to the experience text and both bars,
 * and are also raised through OnBarUpdate and OnEnergyBarUpdate. OnPaintedEvent fires with the
 * actor's name once the delayed repaint ends. Any widget left unassigned is skipped.
 */
using System.Collections;
using System.Collections.Generic;
using GarleLin;
using UnityEngine;
using Devdog.General;
using Devdog.InventoryPro;
using plyGame;
using UnityEngine.Events;

namespace Gacha {
    public class ActorItem : MonoBehaviour{
        [SerializeField] EnergyBar bar;
        [SerializeField] UltimateStatusBar statusBar;
        [SerializeField] FormattedText level;
        [SerializeField] FormattedText experience;
        /// <summary>
        /// Text put in the level label instead of a number once the actor reaches max level.
        /// </summary>
        [SerializeField] string maxLevelString;
        /// <summary>
        /// When true, enabling the object replays the delayed repaint for the last actor assigned.
        /// </summary>
        [SerializeField] bool repaintOnEnable;

        public Actor actor;

        public PaintedEvent OnPaintedEvent;

        [System.Serializable]
        public class PaintedEvent : UnityEvent<string>{
        }

        void OnEnable () {
            if (repaintOnEnable) {
                if (actor != null) {
                    Repaint (actor);
                }
            }
        }

        /// <summary>
        /// Hides all four widgets; each repaint path turns back on the ones it writes to.
        /// </summary>
        public void Empty(){
            if (bar != null) {
                bar.gameObject.SetActive (false);
            }

            if (statusBar != null) {
                statusBar.gameObject.SetActive (false);
            }

            if (level != null) {
                level.gameObject.SetActive (false);
            }

            if (experience != null) {
                experience.gameObject.SetActive (false);
            }
        }

        public void Repaint(string name){
            List<InventoryItemBase> itemList = new List<InventoryItemBase>();
            itemList.AddRange (ManagerBase<ItemManager>.instance.sceneItemDatabase.items);
            // Matches the item's object name; if nothing matches, null is passed on to Load as is.
            InventoryItemBase foundItem = itemList.Find (x => x.name == name);
            Repaint (foundItem);
        }

        public void Repaint(InventoryItemBase item){
            actor = ActorItemManager.instance.Load(item);
            Repaint (actor);
        }

        public void Repaint(Actor actor){
            this.actor = actor;
            // Coroutines cannot start on an inactive object, so while inactive only the actor is
            // stored; OnEnable with repaintOnEnable picks it up later.
            if (gameObject.activeInHierarchy) {
                StartCoroutine (CoRepaint (actor));   
            }
        }

        public void RepaintExperience(int current, int max){
            if (experience != null) {
                experience.gameObject.SetActive (true);
                experience.SetText (current.ToString(), max.ToString());
            }
        }

        public void RepaintBar(int current, int max, bool isAnimate = false){
            if (bar != null) {
                bar.gameObject.SetActive (true);
                // The energy bar takes a whole percentage: current 30 of max 120 gives (30 / 120)
                // * 100 = 25.
                bar.SetValueCurrent((int) (((float)current / (float) max) * 100));
            }

            if (statusBar != null) {
                statusBar.gameObject.SetActive (true);
                statusBar.UpdateStatus (current, max);
            }

            OnBarUpdate.Invoke (current, max);
            // Same ratio as a 0 to 1 float, for example 0.25 for 30 of 120.
            OnEnergyBarUpdate.Invoke ((float) current / (float) max);
        }

        /// <summary>
        /// Needs actor and its class already set; CoRepaint waits for the class before calling
        /// this.
        /// </summary>
        public void Repaint(){
            ActorAttribute exp = actor.actorClass.XP;
            if (level != null) {
                level.gameObject.SetActive (true);
            }
            int levelNeed;
            int currentExp;
            // At max level the bar shows full: both values equal the span of the last level, so
            // LevelToXP(10)=1000 and LevelToXP(9)=800 give 200 of 200.
            if (actor.actorClass.maxLevel == actor.actorClass.currLevel) {
                if (level != null) {
                    level.GetComponent<TMPro.TextMeshProUGUI> ().SetText (maxLevelString);    
                }
                levelNeed = (actor.actorClass.LevelToXP (actor.actorClass.currLevel) - actor.actorClass.LevelToXP (actor.actorClass.currLevel - 1));
                currentExp = levelNeed;
            } else {
                if (level != null) {
                    level.SetText (actor.actorClass.currLevel.ToString ());
                }
                // Below max, progress is counted within the current level: with LevelToXP(5)=400,
                // LevelToXP(6)=550 and XP 460, this shows 60 of 150.
                levelNeed = (actor.actorClass.LevelToXP (actor.actorClass.currLevel + 1) - actor.actorClass.LevelToXP (actor.actorClass.currLevel));
                currentExp = (int) exp.Value - actor.actorClass.LevelToXP (actor.actorClass.currLevel);
            }

            RepaintExperience (currentExp, levelNeed);
            RepaintBar(currentExp, levelNeed);
        }

        IEnumerator CoRepaint(Actor actor){
            // Waits until the actor class exists, then two more frames, before reading level data.
            yield return new WaitUntil (() => actor.actorClass != null);
            yield return null;
            yield return null;

            Repaint ();
            if (OnPaintedEvent != null) {
                OnPaintedEvent.Invoke (actor.Name ());
            }
        }

        /// <summary>
        /// Raised on every RepaintBar with the raw current and max values.
        /// </summary>
        public UnityEvents.II OnBarUpdate;
        public UnityEvents.F OnEnergyBarUpdate;

    }
}
