/*
 * Enemy data that adds a despawnTime, defaulting to 3.
 */
namespace Probinsyano2
{
    using System;
    using UnityEngine;

    [Serializable]
	public class DistinctTimedEnemy : DistinctEnemy {
		public float despawnTime = 3;
	}
}
