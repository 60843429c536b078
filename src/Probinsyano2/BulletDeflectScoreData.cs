/*
 * Data asset pairing a RewardType setting with an integer score.
 */
using UnityEngine;

namespace Probinsyano2
{
	public class BulletDeflectScoreData : ScriptableObject
	{
		public RewardType rewardOnHit;
		public int score;
	}
}
