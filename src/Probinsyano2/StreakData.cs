/*
 * Data asset holding a single integer time limit set in the editor.
 */
using UnityEngine;

namespace Probinsyano2
{
    public class StreakData : ScriptableObject
    {
        public int timeLimit;
    }
}
