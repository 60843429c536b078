/*
 * Data asset holding a RewardType choice and an integer score value.
 */
using UnityEngine;

namespace Probinsyano2
{
	public class DestructibleScoreData : ScriptableObject
	{
		public RewardType rewardOnHit;
		public int score;
	}
}
