using UnityEngine;

namespace Probinsyano2
{
	/// <summary>
	/// The data for multikill streaks
	/// </summary>
	public class MultiKillStreakData : ScriptableObject
	{
		/// <summary>
		/// Time window for a multi-kill, and the bonus combo points it gives.
		/// </summary>
		public float timeLimit;
		public int bonusComboPoints;
	}
}
