/*
 * Runs the end-of-mission results screen. Start fills in the mission name and medal requirement
 * texts from the level profile. StartSequence then plays a coroutine that tweens the score,
 * hostage and coin texts in turn, reveals the earned medals on a repeating timer and finally
 * applies any bonus. StopSequence jumps to the end state: it stops the coroutine, the timer and
 * the text tweens, writes the final values directly and shows every earned medal. Both paths clear
 * showSequenceRoutine before applying the bonus, and StopSequence applies it only while that field
 * is set, so finishing and then skipping does not add it twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.CoreGameKit;
using DG.Tweening;
using Timers;
using TMPro;

namespace Probinsyano2
{
    public class MissionCompleteHandler : MonoBehaviour
    {
        [SerializeField] TextMeshProUGUI missionText;

        /// <summary>
        /// Index 0 goes with CurrentScore, 1 with RescuedHostages and 2 with CoinsCollected, the
        /// same order as resultTexts.
        /// </summary>
        [SerializeField] List<GarleLin.WorldVariableResultInt> resultTextsTweener;
        [SerializeField] List<TextMeshProUGUI> resultTexts;

        [SerializeField] List<GameObject> medals;
        [SerializeField] List<TextMeshProUGUI> medalsTexts;
        /// <summary>
        /// The number of medals earned on this level, read in Start. It bounds the reveal timer and
        /// the StopSequence loop, so medals needs at least that many entries.
        /// </summary>
        int medalsAchieved;
        int currentMedalShown;

        Coroutine showSequenceRoutine;

        public float resultsTextsShowInterval;

        void Start()
        {
            missionText.text = MadLevelManager.MadLevel.currentLevelName;

            UpdateMedalsTexts();

            medalsAchieved = MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "MedalAchieved");
        }

        void UpdateMedalsTexts()
        {
            string bronzeScore = MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "BronzeScore").ToString();
            string bronzeHostage = MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "BronzeHostage").ToString();
            // The placeholder word in the Inspector text is replaced by the required score, and
            // the hostage count follows on a new line. With 1000 and 5, "bronze" becomes "1000"
            // followed by "5 Hostages".
            medalsTexts[0].text = medalsTexts[0].text.Replace("bronze", bronzeScore) + "\n" + bronzeHostage + " Hostages";

            string silverScore = MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "SilverScore").ToString();
            string silverHostage = MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "SilverHostage").ToString();
            medalsTexts[1].text = medalsTexts[1].text.Replace("silver", silverScore) + "\n" + silverHostage + " Hostages";

            string goldScore = MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "GoldScore").ToString();
            string goldHostage = MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "GoldHostage").ToString();
            medalsTexts[2].text = medalsTexts[2].text.Replace("gold", goldScore) + "\n" + goldHostage + " Hostages";
        }
        
        public void StartSequence()
        {
            showSequenceRoutine = StartCoroutine(ShowSequence());
        }
        public void StopSequence()
        {
            if (showSequenceRoutine != null)
            {
                StopCoroutine(showSequenceRoutine);
                // Skipped before the bonus step: the bonus is applied here, once.
                showSequenceRoutine = null;
                ShowBonus();
            }
            // Cancels the remaining medal reveals; the loop below shows every earned medal at full
            // scale at once.
            TimersManager.ClearTimer(ShowMedal);
            // Stops any tweens registered under each result tweener, so they cannot overwrite the
            // final text written next.
            DOTween.Kill(resultTextsTweener[0]);
            DOTween.Kill(resultTextsTweener[1]);
            DOTween.Kill(resultTextsTweener[2]);

            resultTexts[0].text = WorldVariableTracker.GetWorldVariable("CurrentScore").CurrentIntValue.ToString();
            resultTexts[1].text = WorldVariableTracker.GetWorldVariable("RescuedHostages").CurrentIntValue.ToString();
            resultTexts[2].text = WorldVariableTracker.GetWorldVariable("CoinsCollected").CurrentIntValue.ToString();

            for (int i = 0; i < medalsAchieved; i++)
            {
                medals[i].SetActive(true);
                medals[i].transform.DOScale(1f, 0f);
            }
        }

        IEnumerator ShowSequence()
        {
            //Tween first text
            resultTextsTweener[0].Tween();
           // Each pause happens only when the value just tweened is nonzero; a zero value moves
           // straight on to the next text.
           if (WorldVariableTracker.GetWorldVariable("CurrentScore").CurrentIntValue > 0)
            {
                //wait for seconds before showing the next text
                yield return new WaitForSeconds(resultsTextsShowInterval);
            }

            //Tween second text
            resultTextsTweener[1].Tween();
            if (WorldVariableTracker.GetWorldVariable("RescuedHostages").CurrentIntValue > 0)
            {
                //wait for seconds before showing the next text
                yield return new WaitForSeconds(resultsTextsShowInterval);
            }

            //Tween third text
            resultTextsTweener[2].Tween();
            if (WorldVariableTracker.GetWorldVariable("CoinsCollected").CurrentIntValue > 0)
            {
                //wait for seconds before showing the next text
                yield return new WaitForSeconds(resultsTextsShowInterval);
            }

            //Show medals
            StartMedalSequence();

            //wait for seconds before showing the next text
            yield return new WaitForSeconds(0.5f*medalsAchieved);

            //Show bonus
            showSequenceRoutine = null;
            ShowBonus();

            yield return null;
        }

        void StartMedalSequence()
        {
            currentMedalShown = 0;
            // The timer gets a 0.5 s interval and a repeat count of medalsAchieved. ShowSequence
            // waits 0.5 s per medal to leave room for these reveals.
            if (medalsAchieved > 0)
                TimersManager.SetTimer(this, .5f, (uint)medalsAchieved, ShowMedal);
        }
        void ShowMedal()
        {
            // currentMedalShown is reset to 0 in StartMedalSequence and advances once per tick,
            // revealing medals in list order.
            medals[currentMedalShown].SetActive(true);
            medals[currentMedalShown].transform.DOScale(1f, 0.5f);
            currentMedalShown++;
        }

        void ShowBonus()
        {
            // At most one bonus applies, and the score bonus wins: stars are added to coins only
            // when BonusFinalScore is 0 or less. For example, a BonusFinalScore of 500 raises
            // CurrentScore by 500 and re-tweens the score text.
            if (WorldVariableTracker.GetWorldVariable("BonusFinalScore").CurrentIntValue > 0)
            {
                WorldVariableTracker.GetWorldVariable("CurrentScore").CurrentIntValue += WorldVariableTracker.GetWorldVariable("BonusFinalScore").CurrentIntValue;
                resultTextsTweener[0].Tween();
            }
            else if (WorldVariableTracker.GetWorldVariable("BonusFinalStars").CurrentIntValue > 0)
            {
                WorldVariableTracker.GetWorldVariable("CoinsCollected").CurrentIntValue += WorldVariableTracker.GetWorldVariable("BonusFinalStars").CurrentIntValue;
                resultTextsTweener[2].Tween();
            }
        }
    }
}
