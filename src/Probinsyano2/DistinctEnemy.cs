/*
 * Actor data that adds an enemy's state machine, weapon and shoot behaviour.
 */
namespace Probinsyano2
{
    using NodeCanvas.StateMachines;
    using System;

    [Serializable]
    public class DistinctEnemy : DistinctActor {
		public FSM fsm;
   		public EnemyWeapon weapon;
		public EnemyShootBehaviour shootBehaviour;
	}
}
