using ParadoxNotion.Design;
using NodeCanvas.Framework;
using System.Collections.Generic;
using UnityEngine;
using Probinsyano2;
using DarkTonic.CoreGameKit;

namespace NodeCanvas.Tasks.Sector
{
	/// <summary>
	/// Action that spawns enemy wave.
	/// </summary>
	[Category("AP2/Sectors")]
	public class SpawnWave : SpawnWaveBase 
	{
		/// <summary>
		/// Delay in spawning this wave.
		/// </summary>
		public float delay;
		/// <summary>
		/// Enemies to be spawned in this wave.
		/// </summary>
		/// <typeparam name="DistinctEnemy">DistinctEnemy</typeparam>
		public List<DistinctEnemy> distinctEnemies;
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

			SpawnEnemies();
			EndAction();
		}

		/// <summary>
		/// Spawns the wave's enemies.
		/// </summary>
		protected void SpawnEnemies()
		{
			// One coroutine per entry, so delays run in parallel; the caller ends the action
			// without waiting for them.
			for (int i = 0; i < distinctEnemies.Count; i++) {
				StartCoroutine(SpawnDistinctEnemy(distinctEnemies[i]));
			}
		}

		protected override void BindKillEvent(string onKilledEvent, KillableListenerCustom killableListener)
		{
			if (onKilledEvent != null) {
				killableListener.OnHealthDepleted.AddListener(delegate {
					agent.SendEvent(onKilledEvent);
				});
			}
			// Runs after the enemy's own event and before the wave check, so the check sees this
			// kill.
			killableListener.OnHealthDepleted.AddListener(delegate {
				enemiesKilled++;
			});
			if (onWaveDefeatedEvent != null) {
				killableListener.OnHealthDepleted.AddListener(CheckIfWaveDefeated);
			}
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
