/*
 * RankUpHandler reads coinRewards[currLevel - 1] as the rank-up coin reward.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Probinsyano2
{
	public class RankRewardData : ScriptableObject
	{
		public List<int> coinRewards;
	}
}
