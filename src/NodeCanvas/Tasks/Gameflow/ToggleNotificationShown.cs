/*
 * Action that sets the static NotificationShown.isShown flag, shared by every reader, to status
 * and then ends.
 */
namespace NodeCanvas.Tasks.Gameflow
{
    using NodeCanvas.Framework;
    using ParadoxNotion.Design;

	using GarleLin;

	[Category("AP2/Gameflow")]
	public class ToggleNotificationShown : ActionTask {
        [RequiredField]
		public bool status;

		protected override void OnExecute() {
			NotificationShown.isShown = status;
			EndAction();
		}
	}
}
