/*
 * Resets both blackboard-bound targets to Unity's built-in "Untagged" tag and finishes at once,
 * undoing TagTargets.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using com.ootii.Messages;
using UnityEngine;
using PathologicalGames;

namespace NodeCanvas.Tasks.Sector
{
    [Category("AP2/Sectors")]
    public class UntagTargets : ActionTask
    {
        public BBParameter<GameObject> normalTarget;
        public BBParameter<GameObject> destructiveTarget;

        protected override void OnExecute()
        {
            normalTarget.value.tag = "Untagged";
            destructiveTarget.value.tag = "Untagged";

            EndAction();
        }
    }
}
