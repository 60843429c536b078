/*
 * On each LateUpdate, sets the AimIK solver axis to the character's forward, converted into the
 * solver transform's local space.
 */
namespace Probinsyano2
{
    using RootMotion.FinalIK;
    using UnityEngine;

    public class AimIKAxisSolverOverrider : MonoBehaviour {
		[SerializeField]
		private AimIK aimIK;

		[SerializeField]
		private Transform character;

		private void LateUpdate() {
			aimIK.solver.axis = aimIK.solver.transform.InverseTransformDirection(character.forward);
		}
	}
}
