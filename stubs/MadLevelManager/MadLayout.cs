// Replacement for Mad Level Manager (MadLevelManager): MadLayout - the level select screen in the scene, finding the icon of a level among its children; the fresh-level profile keys.
using UnityEngine;

namespace MadLevelManager
{
    public class MadLayout : MonoBehaviour
    {
        public const string FreshUnlockedLevelProperty = "Fresh_Unlocked_Level";
        public const string FreshCompletedLevelProperty = "Fresh_Completed_Level";

        /// <summary>The live layout in the scene, or null.</summary>
        public static MadLayout currentLayout { get { return FindObjectOfType<MadLayout>(); } }

        /// <summary>The icon under this layout (inactive ones too) showing that level, or null.</summary>
        public MadLevelIcon GetIcon(string levelName)
        {
            foreach (MadLevelIcon icon in GetComponentsInChildren<MadLevelIcon>(true))
                if (icon.levelName == levelName) return icon;
            return null;
        }
    }
}
