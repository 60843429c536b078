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
	/// Action that spawns hostage enemy wave.
	/// </summary>
	[Category("AP2/Sectors")]
	public class SpawnHostageWave : SpawnWave 
	{
		/// <summary>
		/// Hostage object.
		/// </summary>
		/// <typeparam name="DistinctHostage">DistinctHostage</typeparam>
		public DistinctHostage hostage;
		/// <summary>
		/// Check if Special Hostage is available.
		/// </summary>
		public bool canSpawnSpecialHostage;

		/// <summary>
		/// Hostage's spawn point.
		/// </summary>
		Transform spawn;

		/// <summary>
		/// Animation clip name to play when Rescued hostage is at rest.
		/// </summary>
		const string rescued = "Rescued";

		/// <summary>
		/// Loaded once from Resources on first need, then shared by every instance of this task.
		/// </summary>
		static GameObject specialHostage;
		const string specialHostagePath = "SpecialHostage";


		/// <summary>
		/// Sets information about this action node.
		/// </summary>
		/// <value>The info of this action node.</value>
		protected override string info 
		{
			get {
				string info = "Spawn Hostage Wave";
				if (canSpawnSpecialHostage) {
					info += " (Special enabled)";
				}

				return info;
			}
		}

		/// <summary>
		/// Executes every frame this action node is running.
		/// </summary>
		protected override void OnUpdate() 
		{
			// Nothing spawns until the node has run for the wave delay.
			if (elapsedTime < delay) return;

			// The hostage is optional; with no prefab set, only the enemies spawn.
			if (hostage.prefab != null) {
				SpawnHostage();
			}

			SpawnEnemies();
			EndAction();
		}

		/// <summary>
		/// Spawns the hostage.
		/// </summary>
		void SpawnHostage()
		{
			StartCoroutine(SpawnDistinctHostage(hostage));
		}

		/// <summary>
		/// Spawns the hostage.
		/// </summary>
		/// <returns>IEnumerator</returns>
		/// <param name="hostage">DistinctHostage</param>
		IEnumerator SpawnDistinctHostage(DistinctHostage hostage)
		{
			yield return new WaitForSeconds(hostage.delay);

			Transform hostagePrefab = hostage.prefab.transform;
			bool overrideDropTable = true;

			// The special prefab replaces the regular one only when this node allows it and at
			// least 5 plays are recorded; it keeps its own drop table.
			if (canSpawnSpecialHostage && IsMysteryBoxSpawnable()) {
				if (specialHostage == null) {
					specialHostage = Resources.Load(specialHostagePath) as GameObject;
				}

				hostagePrefab = specialHostage.transform;
				overrideDropTable = false;
			}

			spawn = PoolBoss.Spawn(hostagePrefab, hostage.spawnPoint.Position, hostage.spawnPoint.Rotation, PoolBoss.Instance.transform);

			if (overrideDropTable && hostage.dropTable != null) {
				spawn.GetComponent<ItemDropper>().SetDropTable(hostage.dropTable);
			}

			// The spawned hostage's blackboard receives this node's points-of-interest list before
			// its state machine starts.
			spawn.GetComponent<Blackboard>().GetVariable<List<PointOfInterest>>(bbPointsOfInterest).value = hostage.pointsOfInterest;
			spawn.GetComponent<FSMOwner>().StartBehaviour();
		}

		/// <summary>
		/// Checks if wave has been defeated.
		/// </summary>
		protected override void CheckIfWaveDefeated()
		{
			// Only enemies count toward clearing the wave, not the hostage. Example: 3 enemy
			// entries need 3 kills.
			if (enemiesKilled < distinctEnemies.Count) return;
			agent.SendEvent(onWaveDefeatedEvent);

			// After the wave event is sent, the hostage's state machine is told to switch to its
			// rescued state.
			if (hostage.prefab != null && spawn != null) {
				spawn.GetComponent<FSMOwner>().SendEvent(rescued);
			}
		}

		bool IsMysteryBoxSpawnable ()
		{
			return PlayerPrefsPlus.GetInt("AP2_Plays", 0) >= 5;
		}
	}
}
