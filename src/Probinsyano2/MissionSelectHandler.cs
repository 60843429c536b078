/*
 * Fills the mission-select info panel for the mission id passed to UpdateText. For the tutorial,
 * it hides every medal widget, shows the tutorial objects, and shows a stamp once the profile
 * marks the tutorial completed. For any other mission, it finds the id in the missions list and
 * writes the bronze, silver and gold score and hostage requirements into the medal texts. It then
 * shows as many filled medals as the profile's MedalAchieved value. The two VFX methods only hide
 * their objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Probinsyano2
{
    public class MissionSelectHandler : MonoBehaviour
    {
        [SerializeField] List<MissionData> missions;

        [SerializeField] List<GameObject> medals;
        [SerializeField] List<GameObject> emptyMedals;
        [SerializeField] List<TextMeshProUGUI> medalsTexts;

        [SerializeField] GameObject tutorialObjects;
        [SerializeField] GameObject turorialStamp;

        /// <summary>
        /// When this is set in the Inspector, non-tutorial missions leave the panel unchanged;
        /// nothing in this class changes it.
        /// </summary>
        [SerializeField] bool isUpdated;
        [SerializeField] bool isFinalUpdate;

        [SerializeField] TextMeshProUGUI currentMissionText;
        [SerializeField] string currentMission;
        [SerializeField] string currentText;

        int medalsAchieved;
        
        string bronzeScore;
        string bronzeHostage;

        string silverScore;
        string silverHostage;

        string goldScore;
        string goldHostage;

        /// <summary>
        /// Once set, it stays true for this component's lifetime, so the stamp keeps showing on
        /// later tutorial selections.
        /// </summary>
        bool tutorialDone;

        public GameObject selectedVFX;
        public GameObject lockedVFX;

        public Button lockedButton;

        public void UpdateText(string data)
        {
            turorialStamp.SetActive(false);
            currentMission = data;

            if (currentMission == "Tutorial")
            {
                // The loop is bounded by medals.Count, so medalsTexts and emptyMedals need at
                // least as many entries.
                for (int i = 0; i < medals.Count; i++)
                {
                    medalsTexts[i].gameObject.SetActive(false);
                    emptyMedals[i].SetActive(false);
                    medals[i].SetActive(false);
                }

                tutorialObjects.gameObject.SetActive(true);

                if (MadLevelManager.MadLevelProfile.IsCompleted("Tutorial"))
                    tutorialDone = true;

                if (tutorialDone)
                    turorialStamp.SetActive(true);
            }
            else
            {
                if (!isUpdated)
                {
                    currentText = data;

                    for (int i = 0; i < medals.Count; i++)
                    {
                        medalsTexts[i].gameObject.SetActive(true);
                        emptyMedals[i].SetActive(true);
                        medals[i].SetActive(false);
                    }
                    tutorialObjects.gameObject.SetActive(false);

                    for (int i = 0; i < missions.Count; i++)
                    {
                        // Every entry with a matching id is processed. In each requirements array,
                        // index 0 is the score and index 1 the hostage count.
                        if (missions[i].id == currentText)
                        {
                            medalsAchieved = MadLevelManager.MadLevelProfile.GetLevelInteger(currentText, "MedalAchieved");

                            //update texts
                            string bronzeScore = missions[i].bronzeMedalRequirements[0].ToString();
                            // With requirements {1500, 1}, the text ends "1 Hostage"; any other
                            // count, including 0, gets " Hostages".
                            medalsTexts[0].text = "<#D44A32FF>" + bronzeScore.ToString() + "</color> Score\n" + missions[i].bronzeMedalRequirements[1] + CheckIfPlural("", missions[i].bronzeMedalRequirements[1]);

                            string silverScore = missions[i].silverMedalRequirements[0].ToString();
                            medalsTexts[1].text = "<#D44A32FF>" + silverScore.ToString() + "</color> Score\n" + missions[i].silverMedalRequirements[1] + CheckIfPlural("", missions[i].silverMedalRequirements[1]);
                            
                            string goldScore = missions[i].goldMedalRequirements[0].ToString();
                            string goldHostage = missions[i].goldMedalRequirements[1].ToString();
                            medalsTexts[2].text = "<#D44A32FF>" + goldScore.ToString() + "</color> Score\n" + goldHostage + " Hostages";

                            ShowMedals();
                        }
                    }
                }
            }
        }

        void ShowMedals()
        {
            // medalsAchieved comes from the profile and must not exceed medals.Count.
            for (int i = 0; i < medalsAchieved; i++)
            {
                medals[i].SetActive(true);
            }
        }

        string CheckIfPlural(string thisString, int currentAmount)
        {
            // The incoming string is ignored; the result depends only on whether the amount is
            // exactly 1.
            if (currentAmount != 1)
            {
                thisString = " Hostages";
                return thisString;
            }
            else
            {
                thisString = " Hostage";
                return thisString;
            }
        }

        public void HideSelectedVFX()
        {
            selectedVFX.SetActive(false);
        }

        public void HideLockedVFX()
        {
            lockedVFX.SetActive(false);
        }
    }
}
