/*
 * Enemy data that adds a DEFEAT or DEATH choice for onHealthDepleted.
 */
namespace Probinsyano2
{
    using System;

    [Serializable]
    public class DistinctBoss : DistinctEnemy {
        public enum BossDeath {
            DEFEAT = 0,
            DEATH = 1
        }

        public BossDeath onHealthDepleted;
    }
}
