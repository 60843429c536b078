/*
 * Keeps a list of current objectives filled and their categories tracked. Initialize starts a
 * coroutine that restores saved objectives. When allowed, it tops the list up to three; otherwise
 * it resumes tracking and clears waits whose timers have finished. A completion message carries
 * the finished objective's index. The handler stops tracking that category if no other slot shares
 * it, then draws a replacement into the same slot. currentTypes mirrors each slot's category by
 * index, and objectives are written back to prefs on pause and quit.
 */
using com.ootii.Messages;
using EasyEditor;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Probinsyano2
{
    public class CurrentObjectivesHandler : MonoBehaviour
    {
        [SerializeField]
        CurrentObjectives currentObjectives;
        [SerializeField]
        ObjectivesSelector objectivesSelector;
        [SerializeField]
        ObjectivesTracker objectivesTracker;
        [SerializeField]
        ObjectivesTimeChecker objectivesTimeChecker;

        /// <summary>
        /// Category of each objective, kept at the same index as
        /// currentObjectives.currentObjectives so that in-place replacement and the shared-category
        /// check in OnObjectiveCompleted line up; it is also what the selector receives.
        /// </summary>
        List<ObjectiveType> currentTypes;

        void Start()
        {
            currentTypes = new List<ObjectiveType>();
        }

        void OnApplicationPause(bool isPaused)
        {
            // Only the pausing transition saves; resuming does nothing here.
            if (isPaused)
                currentObjectives.SaveToPrefs();
        }

        void OnApplicationQuit()
        {
            currentObjectives.SaveToPrefs();
        }

        void OnEnable()
        {
            MessageDispatcher.AddListener(MessageEvents.OBJECTIVE_COMPLETED, OnObjectiveCompleted);
            // Per-play progress is zeroed here and again in OnDisable and OnDestroy.
            for (int ctr = 0; ctr < currentObjectives.currentObjectives.Count; ctr++)
            {
                currentObjectives.currentObjectives[ctr].playProgress = 0;
            }

        }

        void OnDisable()
        {
            MessageDispatcher.RemoveListener(MessageEvents.OBJECTIVE_COMPLETED, OnObjectiveCompleted);
            for (int ctr = 0; ctr < currentObjectives.currentObjectives.Count; ctr++)
                currentObjectives.currentObjectives[ctr].playProgress = 0;
        }

        void OnDestroy()
        {
            MessageDispatcher.RemoveListener(MessageEvents.OBJECTIVE_COMPLETED, OnObjectiveCompleted);
            for (int ctr = 0; ctr < currentObjectives.currentObjectives.Count; ctr++)
                currentObjectives.currentObjectives[ctr].playProgress = 0;
        }

        public void Initialize()
        {
            // Start only creates an empty list, so loading and topping up happen only once a
            // caller invokes this.
            StartCoroutine(LoadAndInitialize());
        }

        IEnumerator LoadAndInitialize()
        {
            // Loading happens only when the saved name key exists; the coroutine then waits one
            // second before it reads the list.
            if (PlayerPrefsPlus.HasKey("CurrentObjectiveNames"))
            {
                currentObjectives.LoadFromPrefs();
                yield return new WaitForSeconds(1f);
            }

            currentTypes = new List<ObjectiveType>();
            // With one saved objective and ObjectivesCurrentPool at 0 (also its default), the
            // second loop runs for ctr 1 and 2 and draws two new objectives; with three or more
            // saved, or a nonzero pool value, the else branch keeps the list as it is.
            if (currentObjectives.currentObjectives.Count < 3 && PlayerPrefsPlus.GetInt("ObjectivesCurrentPool", 0) == 0)
            {
                // The objectives already listed are tracked and their categories listed first, so
                // currentTypes stays index-aligned with the list.
                for (int ctr = 0; ctr < currentObjectives.currentObjectives.Count; ctr++)
                {
                    objectivesTracker.StartTracking(currentObjectives.currentObjectives[ctr].category);
                    currentTypes.Add(currentObjectives.currentObjectives[ctr].category);
                }
                for (int ctr = currentObjectives.currentObjectives.Count; ctr < 3; ctr++)
                    GetNewObjective();
            }
            else
            {
                for (int ctr = 0; ctr < currentObjectives.currentObjectives.Count; ctr++)
                {
                    objectivesTracker.StartTracking(currentObjectives.currentObjectives[ctr].category);

                    currentTypes.Add(currentObjectives.currentObjectives[ctr].category);

                    //  check if objective was waiting before quitting the game
                    if (currentObjectives.currentObjectives[ctr].isWaiting && objectivesTimeChecker.IsObjectiveTimerFinished(ctr))
                        currentObjectives.currentObjectives[ctr].isWaiting = false;
                }
            }

            yield return null;
        }

        void GetNewObjective(int indexToReplace = -1)
        {
            ObjectiveData newObjective = objectivesSelector.SelectNewObjective(currentTypes);
            // FirstObjectives reads 0 when unset; the first three objectives drawn, counted across
            // sessions in PlayerPrefs, start with isWaiting false.
            if (PlayerPrefs.GetInt("FirstObjectives") < 3)
            {
                newObjective.isWaiting = false;
                int firstObjectivesCount = PlayerPrefs.GetInt("FirstObjectives");
                firstObjectivesCount++;
                PlayerPrefs.SetInt("FirstObjectives", firstObjectivesCount);
            }

            // A category is tracked once no matter how many slots hold it; the check runs before
            // the new category is written into currentTypes.
            if (!currentTypes.Contains(newObjective.category))
                objectivesTracker.StartTracking(newObjective.category);

            // The default of -1 appends a new slot; any other value overwrites that slot in both
            // lists.
            if (indexToReplace == -1)
            {
                currentObjectives.currentObjectives.Add(newObjective);

                currentTypes.Add(newObjective.category);
            }
            else
            {
                currentObjectives.currentObjectives[indexToReplace] = newObjective;

                currentTypes[indexToReplace] = newObjective.category;
            }

        }

        void OnObjectiveCompleted(IMessage msg)
        {
            // The message data must be the int index of the completed slot.
            int indexToReplace = (int)msg.Data;
            ObjectiveType type = currentObjectives.currentObjectives[indexToReplace].category;

            // IndexOf equals LastIndexOf when the category fills exactly one slot, or none, where
            // both return -1; tracking stops then, and a second slot with the same category keeps
            // it running.
            if (currentTypes.IndexOf(type) == currentTypes.LastIndexOf(type))
                objectivesTracker.StopTracking(type);

            GetNewObjective(indexToReplace);
        }

        [Inspector]
        public void TestGetNewObjective()
        {

            GetNewObjective();

            for (int ctr = 0; ctr < currentObjectives.currentObjectives.Count; ctr++)
            {
            }

        }

    }
}
