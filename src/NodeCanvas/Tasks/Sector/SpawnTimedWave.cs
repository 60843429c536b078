using ParadoxNotion.Design;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Probinsyano2;
using DarkTonic.CoreGameKit;

namespace NodeCanvas.Tasks.Sector
{
	/// <summary>
	/// Action that spawns timed enemy wave.
	/// </summary>
	[Category("AP2/Sectors")]
	public class SpawnTimedWave : SpawnWaveBase 
	{
		/// <summary>
		/// Delay in spawning this wave.
		/// </summary>
		public float delay;
		/// <summary>
		/// Enemies to be spawned in this wave.
		/// </summary>
		/// <typeparam name="DistinctTimedEnemy">DistinctTimedEnemy</typeparam>
		public List<DistinctTimedEnemy> distinctEnemies;
		/// <summary>
		/// Event triggered when wave enemies are all defeated.
		/// </summary>
		public string onWaveDefeatedEvent;

		/// <summary>
		/// The amount of enemies killed.
		/// </summary>
		protected int enemiesKilled;

		/// <summary>
		/// On execute.
		/// </summary>
		protected override void OnExecute()
		{
			// Reset on each run so a reused node counts kills from zero.
			enemiesKilled = 0;
		}

		/// <summary>
		/// Executes each frame this action node is running.
		/// </summary>
		protected override void OnUpdate()
		{
			// Nothing spawns until the node has run for the wave delay.
			if (elapsedTime < delay) return;

			SpawnTimedEnemies();
			EndAction();
		}

		/// <summary>
		/// Spawns the timed enemies.
		/// </summary>
		void SpawnTimedEnemies()
		{
			// One coroutine per entry, so each enemy's own delay runs in parallel. The action ends
			// right away while the coroutines keep running.
			for (int i = 0; i < distinctEnemies.Count; i++) {
				StartCoroutine(SpawnDistinctTimedEnemy(distinctEnemies[i]));
			}
		}

		/// <summary>
		/// Spawns a timed enemy.
		/// </summary>
		/// <returns>IEnumerator</returns>
		/// <param name="enemy">DistinctEnemy</param>
		IEnumerator SpawnDistinctTimedEnemy(DistinctTimedEnemy enemy)
		{
			yield return new WaitForSeconds(enemy.delay);

			// The prefab must carry Blackboard, KillableListenerCustom, Animator, ItemDropper,
			// FSMOwner and Killable components.
			Transform spawn = PoolBoss.Spawn(enemy.prefab.transform, enemy.spawnPoint.Position, enemy.spawnPoint.Rotation, PoolBoss.Instance.transform);

			// Variables and kill listeners are set before the behaviour starts.
			AssignBBVariables(spawn.GetComponent<Blackboard>(), enemy);
			BindKillEvent(enemy.onKilledEvent, spawn.GetComponent<KillableListenerCustom>());
			AssignAnimatorCoverParams(spawn.GetComponent<Animator>(), enemy.spawnPoint.Cover);

			if (enemy.dropTable != null) {
				spawn.GetComponent<ItemDropper>().SetDropTable(enemy.dropTable);
			}

			spawn.GetComponent<FSMOwner>().StartBehaviour(enemy.fsm);
			Killable killable = spawn.GetComponent<Killable>();
			// Example: a despawnTime of 10 sets a 10-second death timer that starts at spawn.
			killable.timerDeathSeconds.Value = enemy.despawnTime;
			killable.StartDeathTimer();
		}

		protected override void BindKillEvent(string onKilledEvent, KillableListenerCustom killableListener)
		{
			if (onKilledEvent != null) {
				// Listeners run in the order added: the enemy's own event, then the kill count,
				// then the wave check, so the check sees the updated count.
				killableListener.OnHealthDepleted.AddListener(delegate {
					agent.SendEvent(onKilledEvent);
				});
			}
			killableListener.OnHealthDepleted.AddListener(delegate {
				enemiesKilled++;
			});
			if (onWaveDefeatedEvent != null) {
				killableListener.OnHealthDepleted.AddListener(CheckIfWaveDefeated);
			}

			// Stop despawn timer of killed Timed Enemy
			Killable killable = killableListener.GetComponent<Killable>();
			killableListener.OnDespawning.AddListener(killable.StopDeathTimer);
		}

		/// <summary>
		/// Checks if wave has been defeated.
		/// </summary>
		protected virtual void CheckIfWaveDefeated()
		{
			// Each list entry spawns one enemy, so the wave is cleared once kills reach the entry
			// count.
			if (enemiesKilled < distinctEnemies.Count) return;
			agent.SendEvent(onWaveDefeatedEvent);
		}
	}
}
