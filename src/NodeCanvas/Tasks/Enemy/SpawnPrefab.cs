/*
 * Action that waits delay seconds, spawns one prefab through PoolBoss at the spawn transform's
 * position and rotation, parents it to parentTo or to PoolBoss.Trans when parentTo is unset, then
 * ends.
 */
namespace NodeCanvas.Tasks.Enemy
{
    using DarkTonic.CoreGameKit;
    using NodeCanvas.Framework;
    using ParadoxNotion.Design;

    using UnityEngine;
	
	[Category("AP2/Enemies")]
	public class SpawnPrefab : ActionTask {
        public float delay = 1f;
        public Transform prefab;
        public BBParameter<Transform> spawnTransform;
        public BBParameter<Transform> parentTo;

		protected override void OnUpdate() {
			if (elapsedTime < delay) {
                return;
            }

            PoolBoss.Spawn(prefab, spawnTransform.value.position, spawnTransform.value.rotation, !parentTo.isNull ? parentTo.value : PoolBoss.Trans);
            EndAction();
        }
	}
}
