/*
 * Action that tells the player's mover to head for the end point and ends immediately, without
 * waiting for arrival.
 */
namespace NodeCanvas.Tasks.Gameflow
{
    using NodeCanvas.Framework;
    using ParadoxNotion.Design;

    using Probinsyano2;

    [Category("AP2/Player")]
    public class RunToEndPoint : ActionTask
    {
        public BBParameter<PlayerMover> mover;

        protected override void OnExecute()
        {
            mover.value.MoveToEndPoint();
            EndAction();
        }
    }
}
