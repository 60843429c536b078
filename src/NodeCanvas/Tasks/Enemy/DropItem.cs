/*
 * Asks the agent's ItemDropper component to drop a random item, then ends the task in the same
 * frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Probinsyano2;
using UnityEngine;

namespace NodeCanvas.Tasks.Enemy
{
    using Node = NodeCanvas.Framework.Node;

    [Category("AP2/Enemies")]
    public class DropItem : ActionTask<ItemDropper>
    {
        protected override void OnExecute()
        {
            agent.DropRandomItem();

            EndAction();
        }
    }
}
