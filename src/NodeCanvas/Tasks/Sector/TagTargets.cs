/*
 * Tags the two blackboard-bound objects as "NormalTarget" and "DestructiveTarget" and finishes in
 * the same frame. UntagTargets reverses this.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using com.ootii.Messages;
using UnityEngine;
using PathologicalGames;

namespace NodeCanvas.Tasks.Sector
{
    [Category("AP2/Sectors")]
    public class TagTargets : ActionTask
    {
        public BBParameter<GameObject> normalTarget;
        public BBParameter<GameObject> destructiveTarget;

        protected override void OnExecute()
        {
            // Unity throws if either tag name is missing from the project's tag list.
            normalTarget.value.tag = "NormalTarget";
            destructiveTarget.value.tag = "DestructiveTarget";

            EndAction();
        }
    }
}
