// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D): ProCamera2DShake - plain, shaking is the camera rig's; keeps the names of the presets played.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DShake : MonoBehaviour
    {
        /// <summary>The live shake component in the scene, or null.</summary>
        public static ProCamera2DShake Instance { get { return FindObjectOfType<ProCamera2DShake>(); } }

        /// <summary>The presets played so far, in order.</summary>
        public readonly List<string> presetsPlayed = new List<string>();

        public void Shake(string presetName) { presetsPlayed.Add(presetName); }
    }
}
