// Stand-in for Final IK (RootMotion.FinalIK): the solvers - plain, solving is the animation's; they keep the targets, weights and axis they are given.
using System;
using UnityEngine;

namespace RootMotion.FinalIK
{
    [Serializable]
    public abstract class IKSolver
    {
        /// <summary>How much the solver pulls toward its target, 0 to 1.</summary>
        public float IKPositionWeight = 1f;

        [Serializable]
        public class Bone
        {
            public float weight = 1f;
        }
    }

    [Serializable]
    public class IKSolverAim : IKSolver
    {
        public Transform target;
        /// <summary>The transform that aims (the gun or hand), and its aiming axis in its own space.</summary>
        public Transform transform;
        public Vector3 axis = Vector3.forward;
        /// <summary>The bones the aim bends, as the rig sets them; none until then.</summary>
        public Bone[] bones = new Bone[0];
    }

    [Serializable]
    public class IKSolverLookAt : IKSolver
    {
        public Transform target;
        public float headWeight = 0.5f;
    }
}
