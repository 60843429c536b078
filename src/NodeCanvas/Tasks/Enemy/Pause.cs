/*
 * Action that ends once its elapsed time reaches the shoot behaviour's PauseTime, which is read
 * again on every update.
 */
namespace NodeCanvas.Tasks.Enemy
{
    using NodeCanvas.Framework;
    using ParadoxNotion.Design;
	
	using Probinsyano2;

    [Category("AP2/Enemies")]
	public class Pause : ActionTask {
		public BBParameter<EnemyShootBehaviour> shootBehaviour;

		protected override void OnUpdate() {
			if (elapsedTime >= shootBehaviour.value.PauseTime) {
                EndAction();
            }
		}
	}
}
