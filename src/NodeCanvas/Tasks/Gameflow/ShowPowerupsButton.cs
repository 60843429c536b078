/*
 * Action that tweens the powerup buttons to the target's current world position over half a
 * second; it ends immediately while the tween keeps running.
 */
namespace NodeCanvas.Tasks.Gameflow
{
    using DG.Tweening;
    using NodeCanvas.Framework;
    using ParadoxNotion.Design;

	using Probinsyano2;
	
	[Category("AP2/Gameflow")]
	public class ShowPowerupsButton : ActionTask {
		public BBParameter<PowerupsUiReference> powerupsUiReference;

		protected override void OnExecute() {
            powerupsUiReference.value.powerupButtons.transform.DOMove(powerupsUiReference.value.target.transform.position, 0.5f);
			EndAction();
		}
	}
}
