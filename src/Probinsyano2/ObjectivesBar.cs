/*
 * Drives one objective's progress bar. It fills the bar and percentage label from an objective and
 * animates them toward new progress. When the goal is reached it pays the star reward into the
 * coin totals and swaps the bar for a cooldown timer. InitializeBar or ShowBar set the starting
 * values. UpdateBar stores the objective, its index and the full list, which the completion
 * callback reads later. Every horizontal slide is measured from the x position captured in Awake:
 * 20 units to the left to enter, 15 to the right to leave.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using MadLevelManager;
using EasyEditor;
using DarkTonic.CoreGameKit;
using plyGame;
using com.ootii.Messages;
using SIS;

namespace Probinsyano2 {
    public class ObjectivesBar : MonoBehaviour {
        [SerializeField] bool isPopup;

        [Header("Timer")]
        [SerializeField] ObjectivesTimer objectiveTimer;

        [Header("Bar")]
        [SerializeField] Image barImage;
        
        [Header("Texts")]
        [SerializeField] TextMeshProUGUI descriptionText;
        [SerializeField] TextMeshProUGUI percentageText;

        [SerializeField] Transform originRefTransform;

        /// <summary>
        /// Invoked with the bar's index once the goal is reached and the reward has been added to
        /// the coins.
        /// </summary>
        [SerializeField] UnityEvents.I OnObjectiveCompleted;
        [SerializeField] UnityEvent OnObjectiveIncompleted;

        public  int currentReward;
        public  int currentXP;
        private int barCurrentValue;
        private int barMaxValue;
        private float percentage;
        private bool isCompleted;
        public  Tween tween;
        private List<ObjectiveData> currentObjsReference;
        private ObjectiveData objectiveReference;
        private int index;
        
        private ActorClass actor;
        /// <summary>
        /// World-space x recorded in Awake; every slide-in and slide-out offset is taken relative
        /// to it.
        /// </summary>
        private float origXPosition;
        
        void Awake() {
            origXPosition = this.transform.position.x;
        }

        public void InitializeBar(ObjectiveData objective) {
            barMaxValue = objective.goal;
            currentReward = objective.rewardStars;
            currentXP = objective.rewardXP;

            // A popup starts from the progress made before this play, so UpdateBar can animate the
            // gain; for example progress 5 with playProgress 2 starts the bar at 3.
            if(isPopup) barCurrentValue = objective.progress - objective.playProgress;
            else barCurrentValue = objective.progress;
            barImage.fillAmount = barCurrentValue / (float) barMaxValue;
            descriptionText.text = objective.description;
            // The percentage is truncated for display: progress 2 of goal 3 gives 66.67, shown as
            // 66%.
            percentage = ((float) barCurrentValue / (float) objective.goal) * 100f;
            percentageText.text = ((int) percentage).ToString() + "%";
        }

        public void UpdateBar(ObjectiveData objective, int objectiveIndex, List<ObjectiveData> objectives) {
            objectiveReference = objective;
            index = objectiveIndex;
            currentObjsReference = objectives;
            
            // The integer value tweens to the stored progress in 0.5 s, and completion counts only
            // when progress equals the goal exactly.
            tween = DOTween.To(() => barCurrentValue, x => barCurrentValue = x, objectiveReference.progress, 0.5f)
                .OnComplete(() => HideCompletedObjective(objectiveReference.progress == objectiveReference.goal, objectiveIndex));

            // Only this tween's updates redraw the bar and label, so it shares the 0.5 s duration
            // with the value tween above.
            DOTween.To(() => percentage, x => percentage = x, ((float) objectiveReference.progress / (float) objectiveReference.goal) * 100f, 0.5f)
                .OnUpdate(UpdateContents);
        }

        void UpdateContents() {
            barImage.fillAmount = barCurrentValue / (float) objectiveReference.goal;
            percentageText.text = ((int) percentage).ToString() + "%";
        }

        private void HideCompletedObjective(bool isCompleted, int objectiveIndex) {
            
            if(isCompleted) {
                // The reward is read from the stored list at the index saved by UpdateBar, and the
                // new total is written both to the Coins world variable and to the coins funds.
                var currentCoins = WorldVariableTracker.GetWorldVariable("Coins").CurrentIntValue;
                currentReward = currentObjsReference[index].rewardStars;
                var totalCoins = (currentCoins + currentReward);
                WorldVariableTracker.GetWorldVariable("Coins").CurrentIntValue = totalCoins;
                DBManager.SetFunds("coins", totalCoins);

                MessageDispatcher.SendMessageData(MessageEvents.OBJECTIVE_COMPLETED, objectiveIndex, 0);
                ShowTimer(index, currentObjsReference[index].waitingTime, true);
                
                OnObjectiveCompleted.Invoke(index);
            }
            else {
                // With reward and XP cleared, a later read of these fields adds nothing for this
                // bar.
                currentReward = 0;
                currentXP = 0;
                OnObjectiveIncompleted.Invoke();
                Debug.LogError("Objectives reward not complete" + currentReward);
            }
        }

        public void ShowBar(ObjectiveData objective) {
            InitializeBar(objective);
            gameObject.SetActive(true);
            // Starts 20 units left of the captured x and slides to the reference transform's x.
            this.transform.position = new Vector3(origXPosition - 20, this.transform.position.y, 0);

            this.rectTransform().DOMoveX(originRefTransform.position.x, 0.5f);
        }

        public void ShowTimer(int index, float startingHour, bool animate = false) {
            if(!animate) {
                HideBar();
                this.transform.position = new Vector3(origXPosition - 20, this.transform.position.y, 0);
            } else {
                // HideBar is scheduled by name to run as the 0.5 s slide ends; in both branches
                // the timer starts at once.
                this.rectTransform().DOMoveX(origXPosition + 15, 0.5f);
                Invoke("HideBar", 0.5f);
            }
            
            objectiveTimer.StartTimer(index, startingHour);
        }

        private void HideBar() {
            gameObject.SetActive(false);
        }

        #region Inspector Methods

        [Inspector]
        public void ShowBar()
        {
            this.transform.position = new Vector3(origXPosition - 20, this.transform.position.y, 0);

            this.rectTransform().DOMoveX(origXPosition, 0.5f);
        }
        
        [Inspector]
        public void Hide() {
            this.rectTransform().DOMoveX(origXPosition + 15, 0.5f);
        }

        #endregion
    }
}
