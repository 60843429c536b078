/*
 * Finds the mission entry whose id matches the current level name and writes its bronze, silver
 * and gold score and hostage thresholds into the level profile. It also counts rescued hostages by
 * listening for a rescue message. CheckMissionAccomplished compares the score and rescued-hostage
 * world variables against those thresholds, highest tier first. It then records the medal number
 * 3, 2 or 1 for the level.
 */
using com.ootii.Messages;
using DarkTonic.CoreGameKit;
using System.Collections.Generic;
using UnityEngine;

namespace Probinsyano2
{
    public class MissionsHandler : MonoBehaviour
    {
        [SerializeField]
        private List<MissionData> missions;

        private string rescuedHostageEvent;
        private MissionData currentMission;

        private void Start()
        {
            rescuedHostageEvent = ObjectiveType.RescueHostages.ToString();

            // The first entry whose id equals the level name wins and later duplicates are
            // ignored; with no match nothing is saved.
            for (int i = 0; i < missions.Count; i++)
            {
                if (missions[i].id == MadLevelManager.MadLevel.currentLevelName)
                {
                    currentMission = missions[i];
                    SaveMissionRequirements();
                    break;
                }
            }
        }

 
        /// <summary>
        /// Rescues are counted only while this component is enabled, because the listener is added
        /// on enable and removed on disable.
        /// </summary>
        private void OnEnable()
        {
            MessageDispatcher.AddListener(MessageEvents.HOSTAGE_RESCUED, OnHostageRescued);
        }

        private void OnDisable()
        {
            MessageDispatcher.RemoveListener(MessageEvents.HOSTAGE_RESCUED, OnHostageRescued);
        }

        private void OnDestroy()
        {
            MessageDispatcher.RemoveListener(MessageEvents.HOSTAGE_RESCUED, OnHostageRescued);
        }

        /// <summary>
        /// Each requirement array is read as the score at index 0 and the hostage count at index 1.
        /// Both values are stored per level under six fixed keys.
        /// </summary>
        private void SaveMissionRequirements()
        {
            MadLevelManager.MadLevelProfile.SetLevelInteger(MadLevelManager.MadLevel.currentLevelName,
                 "BronzeScore", currentMission.bronzeMedalRequirements[0]);

            MadLevelManager.MadLevelProfile.SetLevelInteger(MadLevelManager.MadLevel.currentLevelName,
                 "BronzeHostage", currentMission.bronzeMedalRequirements[1]);


            MadLevelManager.MadLevelProfile.SetLevelInteger(MadLevelManager.MadLevel.currentLevelName,
                 "SilverScore", currentMission.silverMedalRequirements[0]);

            MadLevelManager.MadLevelProfile.SetLevelInteger(MadLevelManager.MadLevel.currentLevelName,
                 "SilverHostage", currentMission.silverMedalRequirements[1]);

            MadLevelManager.MadLevelProfile.SetLevelInteger(MadLevelManager.MadLevel.currentLevelName,
                 "GoldScore", currentMission.goldMedalRequirements[0]);

            MadLevelManager.MadLevelProfile.SetLevelInteger(MadLevelManager.MadLevel.currentLevelName,
                 "GoldHostage", currentMission.goldMedalRequirements[1]);

        }

        /// <summary>
        /// Each rescue message adds one to the RescuedHostages world variable, which
        /// CheckMissionAccomplished reads back.
        /// </summary>
        private void OnHostageRescued(IMessage msg)
        {
            WorldVariableTracker.GetWorldVariable("RescuedHostages").CurrentIntValue += 1;
        }

        /// <summary>
        /// Simple check if mission was accomplished based on Mission Requirements
        /// </summary>
        public void CheckMissionAccomplished()
        {
            // Example: with gold at {5000, 3} and silver at {3000, 2}, a score of 4000 with 3
            // hostages misses gold on score but meets silver, so 2 is stored.
            int currentScore = WorldVariableTracker.GetWorldVariable("CurrentScore").CurrentIntValue;
            int hostageRescued = WorldVariableTracker.GetWorldVariable("RescuedHostages").CurrentIntValue;

            int playerMedalObtained = MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName,
                "MedalAchieved");

            //Check Gold Req
            if (currentScore >= currentMission.goldMedalRequirements[0]
                    && hostageRescued >= currentMission.goldMedalRequirements[1])
            {

                // The saved medal only rises: with 3 already saved, a silver or bronze result
                // writes nothing. If no tier is met, nothing is written at all.
                if(playerMedalObtained <= 3)
                    MadLevelManager.MadLevelProfile.SetLevelInteger(MadLevelManager.MadLevel.currentLevelName,
                    "MedalAchieved", 3);
            }

            //Check Silver Req
            else if (currentScore >= currentMission.silverMedalRequirements[0]
                && hostageRescued >= currentMission.silverMedalRequirements[1])
            {
                if(playerMedalObtained <= 2)
                    MadLevelManager.MadLevelProfile.SetLevelInteger(MadLevelManager.MadLevel.currentLevelName,
                        "MedalAchieved", 2);
            }
            //Check Bronze Req
            else if (currentScore >= currentMission.bronzeMedalRequirements[0]
                && hostageRescued >= currentMission.bronzeMedalRequirements[1])
            {
                if (playerMedalObtained <= 1)
                    MadLevelManager.MadLevelProfile.SetLevelInteger(MadLevelManager.MadLevel.currentLevelName,
                        "MedalAchieved", 1);
            }
        }
    }
}
