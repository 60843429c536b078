using System.Collections.Generic;
using com.ootii.Messages;
using UnityEngine;

namespace Probinsyano2
{
    /// <summary>
    /// Counts objective progress. While a category is tracked, each ObjectiveEventSender message of
    /// that type adds one to the progress and play progress of the current objectives of that
    /// category that are neither waiting nor completed, never past their goal. A UsePowerup
    /// objective counts only the power-up named in its data.
    /// </summary>
    public class ObjectivesTracker : MonoBehaviour
    {
        [SerializeField]
        CurrentObjectives currentObjectives;

        HashSet<ObjectiveType> trackedTypes = new HashSet<ObjectiveType>();

        public void StartTracking(ObjectiveType type)
        {
            // A category is listened to once, however many of its objectives are current.
            if (trackedTypes.Add(type))
                MessageDispatcher.AddListener(type.ToString(), OnObjectiveEvent);
        }

        public void StopTracking(ObjectiveType type)
        {
            if (trackedTypes.Remove(type))
                MessageDispatcher.RemoveListener(type.ToString(), OnObjectiveEvent);
        }

        void OnDestroy()
        {
            foreach (ObjectiveType type in new List<ObjectiveType>(trackedTypes))
                StopTracking(type);
        }

        void OnObjectiveEvent(IMessage msg)
        {
            foreach (ObjectiveData objective in currentObjectives.currentObjectives)
            {
                if (objective == null || objective.category.ToString() != msg.Type || objective.isWaiting || objective.completed)
                    continue;
                if (objective.category == ObjectiveType.UsePowerup && objective.powerupName != (string)msg.Data)
                    continue;
                if (objective.progress < objective.goal)
                {
                    objective.progress++;
                    objective.playProgress++;
                }
            }
        }
    }
}
