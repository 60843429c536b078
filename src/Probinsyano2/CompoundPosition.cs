/*
 * Each frame, builds a position from the x of one transform, the y of a second and the z of a
 * third. It then adds offset to the local position, so the offset follows the parent's axes.
 */
namespace Probinsyano2
{
    using UnityEngine;

    public class CompoundPosition : MonoBehaviour {
        [SerializeField]
        private Transform xPosition;

        [SerializeField]
        private Transform yPosition;

        [SerializeField]
        private Transform zPosition;

        [SerializeField]
        private Vector3 offset;

        private Vector3 result = Vector3.zero;

		private void Update() {
            result.x = xPosition.position.x;
            result.y = yPosition.position.y;
            result.z = zPosition.position.z;
            transform.position = result;

            transform.localPosition += offset;
        }
	}
}
