// Replacement for Mad Level Manager (MadLevelManager): MadLevel - the name of the level being played, set by the host as its level loader would.
using UnityEngine;

namespace MadLevelManager
{
    public static class MadLevel
    {
        static MadLevel() { EngineHost.OnReset(() => currentLevelName = null); }

        /// <summary>Name of the level currently loaded; null until the host loads one.</summary>
        public static string currentLevelName { get; set; }
    }
}
