/*
 * Data asset with its own RewardType setting and integer score.
 */
using UnityEngine;

namespace Probinsyano2
{
	public class HostageScoreData : ScriptableObject
	{
		public RewardType rewardOnHit;
		public int score;
	}
}
