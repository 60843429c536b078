/*
 * Action that calls StopMovement on the player's mover and ends in the same execute call.
 */
namespace NodeCanvas.Tasks.Gameflow
{
    using NodeCanvas.Framework;
    using ParadoxNotion.Design;

    using Probinsyano2;

    [Category("AP2/Player")]
	public class StopMovement : ActionTask {
        public BBParameter<PlayerMover> mover;

        protected override void OnExecute() {
            mover.value.StopMovement();
            EndAction();
        }
    }
}
