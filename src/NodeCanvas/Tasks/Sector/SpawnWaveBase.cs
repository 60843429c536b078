using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using System.Collections;
using System.Collections.Generic;
using Probinsyano2;
using DarkTonic.CoreGameKit;
using UnityEngine;

namespace NodeCanvas.Tasks.Sector
{
	/// <summary>
	/// Shared spawn steps for wave tasks. Spawned prefabs must define the blackboard variables and
	/// animator parameters named here.
	/// </summary>
	public abstract class SpawnWaveBase : ActionTask<GraphOwner> 
	{
		/// <summary>
		/// Blackboard variable name; Weapon.
		/// </summary>
		protected static string bbWeapon = "Weapon";
		/// <summary>
		/// Blackboard variable name; ShootBehaviour.
		/// </summary>
		protected static string bbShootBehaviour = "ShootBehaviour";
		/// <summary>
		/// Blackboard variable name; PointsOfInterest.
		/// </summary>
		protected static string bbPointsOfInterest = "PointsOfInterest";
		/// <summary>
		/// Blackboard variable name; ActivePointOfInterest.
		/// </summary>
		protected static string bbActivePoi = "ActivePointOfInterest";

		/// <summary>
		/// Blackboard variable name; defaultWeapon.
		/// </summary>
		protected static string bbDefaultWeapon = "defaultWeapon";
		/// <summary>
		/// Blackboard variable name; defaultShootBehaviour.
		/// </summary>
		protected static string bbDefaultShootBehaviour = "defaultShootBehaviour";

		/// <summary>
		/// Animator parameter name; Cover_Height.
		/// </summary>
		protected static string coverHeightParam = "CoverHeight";
		/// <summary>
		/// Animator parameter name; Cover_Direction.
		/// </summary>
		protected static string coverDirectionParam = "CoverDirection";

		/// <summary>
		/// Binds the kill event to killable listener delegates in OnHealthDepleted.
		/// </summary>
		/// <param name="onKilledEvent">On killed event.</param>
		/// <param name="killableListener">Killable listener.</param>
		protected abstract void BindKillEvent(string onKilledEvent, KillableListenerCustom killableListener);
			
		/// <summary>
		/// Spawns a distinct enemy.
		/// </summary>
		/// <returns>IEnumerator</returns>
		/// <param name="enemy">DistinctEnemy</param>
		protected virtual IEnumerator SpawnDistinctEnemy(DistinctEnemy enemy)
		{
			// Each enemy waits for its own delay, counted from when the wave itself spawns.
			yield return new WaitForSeconds(enemy.delay);

			// Spawned from the pool and parented under the pool object.
			Transform spawn = PoolBoss.Spawn(enemy.prefab.transform, enemy.spawnPoint.Position, enemy.spawnPoint.Rotation, PoolBoss.Instance.transform);

			AssignBBVariables(spawn.GetComponent<Blackboard>(), enemy);
			BindKillEvent(enemy.onKilledEvent, spawn.GetComponent<KillableListenerCustom>());
			AssignAnimatorCoverParams(spawn.GetComponent<Animator>(), enemy.spawnPoint.Cover);

			if (enemy.dropTable != null) {
				spawn.GetComponent<ItemDropper>().SetDropTable(enemy.dropTable);
			}

			// Started last, so the behaviour sees the filled blackboard, cover parameters and drop
			// table.
			spawn.GetComponent<FSMOwner>().StartBehaviour(enemy.fsm);
		}

		/// <summary>
		/// Assigns blackboard variables.
		/// </summary>
		/// <param name="bb">Blackboard</param>
		/// <param name="enemy">DistinctEnemy</param>
		protected virtual void AssignBBVariables(Blackboard bb, DistinctEnemy enemy)
		{
			Variable<EnemyWeapon> weaponVar = bb.GetVariable<EnemyWeapon>(bbWeapon);
			Variable<EnemyShootBehaviour> shootBehaviourVar = bb.GetVariable<EnemyShootBehaviour>(bbShootBehaviour);

			// An entry with no weapon falls back to the default weapon stored on the prefab's
			// blackboard.
			if (enemy.weapon == null) {
				weaponVar.value = bb.GetVariable<EnemyWeapon>(bbDefaultWeapon).value;
			} else {
				weaponVar.value = enemy.weapon;
			}

			// An entry with no shoot behaviour falls back to the prefab's default shoot behaviour.
			if (enemy.shootBehaviour == null) {
				shootBehaviourVar.value = bb.GetVariable<EnemyShootBehaviour>(bbDefaultShootBehaviour).value;
			} else {
				shootBehaviourVar.value = enemy.shootBehaviour;
			}

			bb.GetVariable<List<PointOfInterest>>(bbPointsOfInterest).value = enemy.pointsOfInterest;
			// The spawn point is the enemy's first active point of interest.
			bb.GetVariable<PointOfInterest>(bbActivePoi).value = enemy.spawnPoint;
		}
			
		/// <summary>
		/// Assigns animator cover parameters.
		/// </summary>
		/// <param name="animator">Animator</param>
		/// <param name="cover">Cover</param>
		protected virtual void AssignAnimatorCoverParams(Animator animator, CoverType cover)
		{
			// Height 0 means none, 1 low, 2 high; direction -1 left, 1 right, 0 no corner. Any
			// other cover value leaves both parameters unchanged.
			switch (cover) {
			case CoverType.None:
				animator.SetFloat(coverHeightParam, 0f);
				animator.SetFloat(coverDirectionParam, 0f);
				break;
			case CoverType.Low:
				animator.SetFloat(coverHeightParam, 1f);
				animator.SetFloat(coverDirectionParam, 0f);
				break;
			case CoverType.HighLeftCorner:
				animator.SetFloat(coverHeightParam, 2f);
				animator.SetFloat(coverDirectionParam, -1f);
				break;
			case CoverType.HighRightCorner:
				animator.SetFloat(coverHeightParam, 2f);
				animator.SetFloat(coverDirectionParam, 1f);
				break;
			}
		}
	}
}
