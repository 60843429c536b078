/*
 * Shows the player's rank, XP progress and a row of objective bars, and in popup mode turns this
 * play's objective progress into a coin reward and XP. InitializeObjectivesDisplay sets up each
 * bar from the current objectives, matching bars and objectives by index. UpdateBars resets the
 * shared counters and starts every bar. Each result then counts once through OnCompleteObjective
 * or OnIncompleteObjective, and at the third count CheckCounter sums the collected rewards and
 * runs the reward animation. HideReward reports the coin total before and after the reward, and
 * OnCheckRank adds the summed XP and checks for a rank rise.
 */
using System.Collections.Generic;
using DarkTonic.CoreGameKit;
using DG.Tweening;
using EasyEditor;
using MadLevelManager;
using plyGame;
using SIS;
using GarleLin;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Probinsyano2 {
    public class ObjectivesDisplayHandler : MonoBehaviour {
        [SerializeField] bool isPopup;
		[SerializeField] CurrentObjectives currentObjectives;
		[SerializeField] ObjectivesTimeChecker objectivesTimeChecker;
        [SerializeField] List<ObjectivesBar> objectivesBars;

        [SerializeField] Image rankImage;
        [SerializeField] TextMeshProUGUI rankText;
        [SerializeField] Image xpBar;
        [SerializeField] List<Sprite> rankSprites;
        [Header("Objective Counter")]
        [SerializeField] int[] currentRewardContainer;
        [SerializeField] int[] currentXPContainer;
        [SerializeField] int totalReward;
        /// <summary>
        /// Coins read at the start of UpdateBars, before any bar adds its reward; HideReward
        /// reports it as the starting amount.
        /// </summary>
        [SerializeField] int totalCoins;
        [SerializeField] int totalXP;
        [SerializeField] float animationDuration;
        [SerializeField] float animationDelay;
        [SerializeField] Image rewardImage;
        [SerializeField] FormattedText rewardText;
        [SerializeField] Transform rewardCounterTransform;

        [SerializeField] UnityEvent OnRankUp;
        [SerializeField] UnityEvent OnNotRankUp;
        [SerializeField] UnityEvent OnShowRewardUI;
        [SerializeField] UnityEvents.II OnAnimationFinish;

        [SerializeField] TextMeshProUGUI counterAmount;
		Actor cardoActor;
        ActorClass actorPlydata;
		bool hasInitialized;
		public bool isRankUp;
        public int rewardCounter;

        void Start() {
            if(GameObject.FindGameObjectWithTag("PlyData") != null)
                cardoActor = GameObject.FindGameObjectWithTag("PlyData").GetComponent<Actor>();
            // actorPlydata is set only when the tagged actor has a class, so OnCheckRank does
            // nothing otherwise.
            if(GameObject.FindGameObjectWithTag("PlyData") != null && GameObject.FindGameObjectWithTag("PlyData").GetComponent<Actor>().actorClass != null)
                actorPlydata = GameObject.FindGameObjectWithTag("PlyData").GetComponent<Actor>().actorClass;
            // A popup fills its coin label and its bars as soon as it starts.
            if(isPopup) {
                counterAmount.text = DBManager.GetFunds("coins").ToString();
                InitializeObjectivesDisplay();
            }
                
        }

		public void InitializeObjectivesDisplay() {
			if(!isPopup && hasInitialized)
				return;

            Debug.LogError("InitializeObjectivesDisplay");

            if(GameObject.FindGameObjectWithTag("PlyData") != null)
                cardoActor = GameObject.FindGameObjectWithTag("PlyData").GetComponent<Actor>();
						
			UpdateRank();

			// Waiting objectives whose timer has run out are cleared first, so the loop below
			// shows them as bars instead of timers.
			for(int i = 0; i < currentObjectives.currentObjectives.Count; i++) {
				if(currentObjectives.currentObjectives[i].isWaiting && objectivesTimeChecker.IsObjectiveTimerFinished(i)) {
					currentObjectives.currentObjectives[i].isWaiting = false;
				}
			}

			// Each objective uses the bar at the same index, so there must be at least as many
			// bars as objectives.
			for(int i = 0; i < currentObjectives.currentObjectives.Count; i++) {
                if(currentObjectives.currentObjectives[i].isWaiting) {
                    objectivesBars[i].ShowTimer(i, currentObjectives.currentObjectives[i].waitingTime);
				}
				else {
					objectivesBars[i].InitializeBar(currentObjectives.currentObjectives[i]);
				}
			}
		}

		public void UpdateRank() {
			Debug.LogError("UpdateRank outside");
            if(cardoActor != null && cardoActor.actorClass != null) {
				Debug.LogError("UpdateRank ");
				var currentLevel = cardoActor.actorClass.currLevel;
				// Sprites are indexed from rank 1, so rank 1 uses the first sprite.
				rankImage.sprite = rankSprites[currentLevel - 1];
				rankImage.SetNativeSize();
				rankText.text = "Rank " + currentLevel;

				int count;
				int check;

				// At the maximum level, count and check are both 1, giving a full bar.
				if(cardoActor.actorClass.maxLevel == cardoActor.actorClass.currLevel) {
					count = 1;
					check = 1;
				}
				else {
					// Progress within the current rank: with thresholds of 100 for this level and
					// 250 for the next and 175 XP, count is 75 and check is 150, so the bar fills
					// to 0.5.
					count = (int) cardoActor.actorClass.XP.Value - cardoActor.actorClass.LevelToXP(currentLevel);
					check = cardoActor.actorClass.LevelToXP(currentLevel + 1) - cardoActor.actorClass.LevelToXP(currentLevel);

				}

                float xpPercentage = (float) count / (float) check;
                xpBar.fillAmount = xpPercentage;

                // A rank rise flagged by OnCheckRank opens the rank-up after 1.5 s, but only in a
                // popup.
                if(isPopup && isRankUp) {
                    Timers.TimersManager.SetTimer(this, 1.5f, () => RankUp());
                }
			}
		}

		public void RankUp() {
            OnRankUp.Invoke();
            Debug.LogError("RankUP OPEN");
			isRankUp = false;
		}

        #region Inspector Methods
        [Inspector]
        public void UpdateBars() {
			// Recorded before the bars run, since completed bars add their rewards to this world
			// variable.
			totalCoins = WorldVariableTracker.GetWorldVariable("Coins").CurrentIntValue;
            rewardCounter = 0;
            currentRewardContainer = new int[0];
            currentXPContainer = new int[0];
            totalReward = 0;
            totalXP = 0;
            // One reward slot and one XP slot per bar, filled by OnCompleteObjective; slots for
            // bars that do not complete stay 0.
            currentRewardContainer = new int[objectivesBars.Count];
            currentXPContainer = new int[objectivesBars.Count];
            for(int i = 0; i < objectivesBars.Count; i++) {
                
                // Bars with no progress this play are not animated and count straight away as
                // incomplete.
                if(currentObjectives.currentObjectives[i].playProgress > 0) {
                    objectivesBars[i].UpdateBar(currentObjectives.currentObjectives[i], i, currentObjectives.currentObjectives);
                }
                else {
                    OnIncompleteObjective();
                    Debug.LogError("No progress objective");
                }
            }
            
        }

        public void OnCompleteObjective(int index) {
            // The bar's reward and XP are copied into its slot so CheckCounter can sum them.
            currentRewardContainer[index] = objectivesBars[index].currentReward;
            currentXPContainer[index] = objectivesBars[index].currentXP;
            rewardCounter++;
            CheckCounter();
        }

        public void OnIncompleteObjective() {
            rewardCounter++;
            CheckCounter();
        }

        public void CheckCounter() {
            Debug.LogError("CheckCounter" + rewardCounter);
            // Waits for three callbacks, so this assumes three bars. The totals, reset in
            // UpdateBars, are added once, at the third.
            if(rewardCounter == 3 && isPopup && MadLevelManager.MadLevel.currentLevelName != "Tutorial") {
                for(int i = 0; i < objectivesBars.Count; i++) {
                    totalReward += currentRewardContainer[i];
                    totalXP += currentXPContainer[i];
                }
                // With no reward collected, neither the animation nor HideReward runs.
                if(totalReward > 0)
                    AnimateCounter();
            }
        }
        
        public void AnimateCounter() {
            rewardText.SetText(totalReward.ToString());
            OnShowRewardUI.Invoke();
            // After animationDelay the image and text fly to the counter while shrinking to zero;
            // only the image move calls HideReward when it finishes.
            rewardImage.transform.DOMove(rewardCounterTransform.position, animationDuration).OnComplete(HideReward).SetDelay(animationDelay);
            rewardText.transform.DOMove(rewardCounterTransform.position, animationDuration).SetDelay(animationDelay);
            rewardImage.transform.DOScale(0, animationDuration).SetDelay(animationDelay);
            rewardText.transform.DOScale(0, animationDuration).SetDelay(animationDelay);
        }

        public void OnCheckRank() {
            if(actorPlydata != null) {
                var currentRank = actorPlydata.currLevel;
                // The summed XP from CheckCounter is added to the base XP value and the session is
                // saved, then the level is read again to detect a rise.
                actorPlydata.GetAttribute("xp",plyGameObjectIdentifyingType.name ).ChangeBaseValueBy(totalXP);

                GameGlobal.SaveGameSession();

                var newRank = actorPlydata.currLevel;

                if(newRank > currentRank) {
                    isRankUp = true;
                    // UpdateRank redraws the rank and, in a popup, schedules RankUp.
                    UpdateRank();
                }
                else {
                    isRankUp = false;
                    OnNotRankUp.Invoke();
                }
            }
        }

        public void UpdateCounterText() {
            
            counterAmount.text = DBManager.GetFunds("coins").ToString();
        }

        public void ShowBar(int index) {
            // The objective stops waiting before its bar slides in.
            currentObjectives.currentObjectives[index].isWaiting = false;
            objectivesBars[index].ShowBar(currentObjectives.currentObjectives[index]);
        }

        public void HideReward() {
            rewardImage.gameObject.SetActive(false);
            rewardText.gameObject.SetActive(false);

            // Reports the coins before and after the reward: 120 coins and a reward of 30 give 120
            // and 150.
            OnAnimationFinish.Invoke(totalCoins, totalCoins + totalReward);
        }

        #endregion
    }
}
