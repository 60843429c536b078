/*
 * Action that tells the player's mover to head for the next stop point and ends at once, without
 * waiting for it to arrive.
 */
namespace NodeCanvas.Tasks.Gameflow
{
    using UnityEngine;
    using com.ootii.Messages;
    using NodeCanvas.Framework;
    using ParadoxNotion.Design;

    using Probinsyano2;

    [Category("AP2/Player")]
	public class RunToNextPoint : ActionTask {
        public BBParameter<PlayerMover> mover;

        protected override void OnExecute() {
            mover.value.MoveToNextStopPoint();
            EndAction();
        }
    }
}
