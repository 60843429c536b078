/*
 * Copies the GameObject of one entry of the blackboard's PointsOfInterest list into saveAs and
 * ends at once.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Enemy
{
    using Node = NodeCanvas.Framework.Node;

    [Category("AP2/Enemies")]
    public class GetPointOfInterest : ActionTask
    {
        private static string bbVarName = "PointsOfInterest";

        public int index;
        public BBParameter<GameObject> saveAs;

        protected override void OnExecute()
        {
            Variable<List<Probinsyano2.PointOfInterest>> list = blackboard.GetVariable<List<Probinsyano2.PointOfInterest>>(bbVarName);
            // index is not range-checked here, so a value outside the list makes the List indexer
            // throw.
            saveAs.value = list.value[index].gameObject;
            EndAction();
        }
    }
}
