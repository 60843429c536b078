// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D): ProCamera2D - plain, following the targets is the camera rig's; keeps the targets it is given.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
        /// <summary>The targets added so far, in order.</summary>
        public readonly List<CameraTarget> CameraTargets = new List<CameraTarget>();

        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH, float targetInfluenceV, float duration, Vector2 targetOffset)
        {
            var target = new CameraTarget
            {
                TargetTransform = targetTransform,
                TargetInfluenceH = targetInfluenceH,
                TargetInfluenceV = targetInfluenceV,
                Duration = duration,
                TargetOffset = targetOffset
            };
            CameraTargets.Add(target);
            return target;
        }
    }

    public class CameraTarget
    {
        public Transform TargetTransform;
        public float TargetInfluenceH;
        public float TargetInfluenceV;
        /// <summary>Seconds the target's influence takes to blend in, as AddCameraTarget was told.</summary>
        public float Duration;
        public Vector2 TargetOffset;
    }
}
