/*
 * On Start, registers this transform with the main camera's ProCamera2D as a target with the
 * serialized offset.
 */
namespace Probinsyano2
{
    using UnityEngine;

	public class CameraTargetAssigner : MonoBehaviour {
		[SerializeField]
		private Vector2 offset;

		private void Start() {
			AssignToCamera();
		}

		private void AssignToCamera() {
			Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().AddCameraTarget(transform, 1, 0, 0, offset);
        }
	}
}
