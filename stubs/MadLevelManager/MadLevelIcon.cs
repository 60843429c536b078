// Replacement for Mad Level Manager (MadLevelManager): MadLevelIcon - plain, a level's icon on the layout; drawing it is the UI's.
using UnityEngine;

namespace MadLevelManager
{
    public class MadLevelIcon : MonoBehaviour
    {
        /// <summary>Name of the level this icon shows.</summary>
        public string levelName = "";
    }
}
