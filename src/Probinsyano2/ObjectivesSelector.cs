using System.Collections.Generic;
using UnityEngine;

namespace Probinsyano2
{
    /// <summary>
    /// Hands out a random unused objective from the holder, avoiding kinds the caller already has
    /// active.
    /// </summary>
    public class ObjectivesSelector : MonoBehaviour
    {
        [SerializeField] private ObjectivesHolder objectivesHolder;
        private List<int> objectiveTypeIndex;

        private void Start()
        {
            objectiveTypeIndex = new List<int>();
        }

        //This function selects the objective that is non-repeatable and does not check if the objective is done
        public ObjectiveData SelectNewObjective(List<ObjectiveType> currentObjTypes)
        {
            objectiveTypeIndex = new List<int>(objectivesHolder.remainingObjectiveTypes);

            // Kinds already in use by the caller are excluded, so two active objectives never
            // share a kind.
            if (currentObjTypes != null)
            {
                for (int i = 0; i < currentObjTypes.Count; i++)
                {
                    objectiveTypeIndex.Remove((int)currentObjTypes[i]);
                }
            }
            //picks an objective Type
            int objTypeIndex = Random.Range(0, objectiveTypeIndex.Count);
            int newObjTypeIndex = objectiveTypeIndex[objTypeIndex];

            //picks an objective in the chosen type
            int newObjectiveIndex = Random.Range(0, objectivesHolder.remainingObjectives[newObjTypeIndex].Count);
            ObjectiveData newObjective = objectivesHolder.remainingObjectives[newObjTypeIndex][newObjectiveIndex];
            objectivesHolder.RemoveSelectedObjective(newObjTypeIndex, newObjectiveIndex);

            return newObjective;
        }
    }
}
