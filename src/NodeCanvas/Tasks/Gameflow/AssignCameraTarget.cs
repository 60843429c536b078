/*
 * Action that adds the target GameObject's transform to the main camera's ProCamera2D targets with
 * the given offset, then ends at once.
 */
namespace NodeCanvas.Tasks.Gameflow
{
    using NodeCanvas.Framework;
    using ParadoxNotion.Design;
    using UnityEngine;

    [Category("AP2/Gameflow")]
    public class AssignCameraTarget : ActionTask {
		public BBParameter<GameObject> target;
		public Vector2 offset;

		protected override void OnExecute() {
            Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().AddCameraTarget(target.value.transform, 1, 0, 0, offset);
            EndAction();
		}
	}
}
