// Stand-in for Final IK (RootMotion.FinalIK): AimIK and LookAtIK - plain components holding their solver; the posing is the animation's.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class AimIK : MonoBehaviour
    {
        public IKSolverAim solver = new IKSolverAim();
    }

    public class LookAtIK : MonoBehaviour
    {
        public IKSolverLookAt solver = new IKSolverLookAt();
    }
}
