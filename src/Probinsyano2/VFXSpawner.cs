/*
 * Spawns pooled visual effects in answer to dispatcher messages. Hit and explosion handlers read a
 * world position from the message and spawn the effect as a child of this spawner. Muzzle and
 * shell handlers instead read a Transform and spawn the effect at that transform and parented to
 * it. Aura handlers spawn at auraPosition, and the combo and shield handlers keep their instance
 * so a later deactivation message can despawn it. Listeners are added on enable and removed on
 * disable and on destroy.
 */
using UnityEngine;
using DarkTonic.CoreGameKit;
using com.ootii.Messages;

namespace Probinsyano2
{
    public class VFXSpawner : MonoBehaviour
    {
        /// <summary>
        /// Spawn point and parent for the combo, shield and heal auras, so they move with it.
        /// </summary>
        public Transform auraPosition;

        /// <summary>
        /// Holds only the most recent combo aura; if ComboBulletsUsed arrives twice before
        /// deactivation, DespawnComboAura reaches only the second instance.
        /// </summary>
        Transform comboAura;
        /// <summary>
        /// Holds only the most recent shield aura, used by DespawnShieldAura in the same way.
        /// </summary>
        Transform shieldAura;
         
        private void OnEnable()
        {
            // Each message name maps to one handler; every pair here must also appear in OnDisable
            // and OnDestroy so a disabled or destroyed spawner stops receiving messages.
            MessageDispatcher.AddListener("SpawnBulletHole", SpawnBulletHole);
            MessageDispatcher.AddListener("SpawnBambooBulletHole", SpawnBambooBulletHole);
            MessageDispatcher.AddListener("SpawnCementBulletHole", SpawnCementBulletHole);
            MessageDispatcher.AddListener("SpawnGrassBulletHole", SpawnGrassBulletHole);
            MessageDispatcher.AddListener("SpawnHidingPlaceBulletHole", SpawnHidingPlaceBulletHole);
            MessageDispatcher.AddListener("SpawnCementHidingPlaceBulletHole", SpawnCementHidingPlaceBulletHole);
            MessageDispatcher.AddListener("SpawnMuzzleFlash", SpawnMuzzleFlash);
            MessageDispatcher.AddListener("SpawnBulletShell", SpawnBulletShell);
            MessageDispatcher.AddListener("SpawnProjectileExplosion", SpawnProjectileExplosion);
            MessageDispatcher.AddListener("SpawnGrenadeExplosion", SpawnGrenadeExplosion);
            MessageDispatcher.AddListener("ComboBulletsUsed", SpawnComboAura);
            MessageDispatcher.AddListener("ArmorUsed", SpawnShieldAura);
            MessageDispatcher.AddListener("FirstAidUsed", SpawnHealthAura);
            MessageDispatcher.AddListener("ComboBulletsDeactivated", DespawnComboAura);
            MessageDispatcher.AddListener("ArmorDeactivated", DespawnShieldAura);
        }

        private void OnDisable()
        {
            // Mirrors OnEnable entry for entry; a name added there but left out here would keep
            // calling this component while it is disabled.
            MessageDispatcher.RemoveListener("SpawnBulletHole", SpawnBulletHole);
            MessageDispatcher.RemoveListener("SpawnBambooBulletHole", SpawnBambooBulletHole);
            MessageDispatcher.RemoveListener("SpawnCementBulletHole", SpawnCementBulletHole);
            MessageDispatcher.RemoveListener("SpawnGrassBulletHole", SpawnGrassBulletHole);
            MessageDispatcher.RemoveListener("SpawnHidingPlaceBulletHole", SpawnHidingPlaceBulletHole);
            MessageDispatcher.RemoveListener("SpawnCementHidingPlaceBulletHole", SpawnCementHidingPlaceBulletHole);
            MessageDispatcher.RemoveListener("SpawnMuzzleFlash", SpawnMuzzleFlash);
            MessageDispatcher.RemoveListener("SpawnBulletShell", SpawnBulletShell);
            MessageDispatcher.RemoveListener("SpawnProjectileExplosion", SpawnProjectileExplosion);
            MessageDispatcher.RemoveListener("SpawnGrenadeExplosion", SpawnGrenadeExplosion);
            MessageDispatcher.RemoveListener("ComboBulletsUsed", SpawnComboAura);
            MessageDispatcher.RemoveListener("ArmorUsed", SpawnShieldAura);
            MessageDispatcher.RemoveListener("FirstAidUsed", SpawnHealthAura);
            MessageDispatcher.RemoveListener("ComboBulletsDeactivated", DespawnComboAura);
            MessageDispatcher.RemoveListener("ArmorDeactivated", DespawnShieldAura);
        }

        private void OnDestroy()
        {
            // Repeats the OnDisable removals so the listeners are also dropped when the object is
            // destroyed.
            MessageDispatcher.RemoveListener("SpawnBulletHole", SpawnBulletHole);
            MessageDispatcher.RemoveListener("SpawnBambooBulletHole", SpawnBambooBulletHole);
            MessageDispatcher.RemoveListener("SpawnCementBulletHole", SpawnCementBulletHole);
            MessageDispatcher.RemoveListener("SpawnGrassBulletHole", SpawnGrassBulletHole);
            MessageDispatcher.RemoveListener("SpawnHidingPlaceBulletHole", SpawnHidingPlaceBulletHole);
            MessageDispatcher.RemoveListener("SpawnCementHidingPlaceBulletHole", SpawnCementHidingPlaceBulletHole);
            MessageDispatcher.RemoveListener("SpawnMuzzleFlash", SpawnMuzzleFlash);
            MessageDispatcher.RemoveListener("SpawnBulletShell", SpawnBulletShell);
            MessageDispatcher.RemoveListener("SpawnProjectileExplosion", SpawnProjectileExplosion);
            MessageDispatcher.RemoveListener("SpawnGrenadeExplosion", SpawnGrenadeExplosion);
            MessageDispatcher.RemoveListener("ComboBulletsUsed", SpawnComboAura);
            MessageDispatcher.RemoveListener("ArmorUsed", SpawnShieldAura);
            MessageDispatcher.RemoveListener("FirstAidUsed", SpawnHealthAura);
            MessageDispatcher.RemoveListener("ComboBulletsDeactivated", DespawnComboAura);
            MessageDispatcher.RemoveListener("ArmorDeactivated", DespawnShieldAura);
        }

        /// <summary>
        /// The message data must be a boxed Vector3 world position. The effect is shifted 0.2 along
        /// negative Z, so a hit at z 5 spawns at z 4.8.
        /// </summary>
        public void SpawnBulletHole(IMessage msg) //Environment
        {
            Vector3 data = (Vector3)msg.Data;
            PoolBoss.Spawn("bullethit_VFX", new Vector3(data.x, data.y, data.z - 0.2f), Quaternion.identity, transform);
        }
        
        /// <summary>
        /// Same cast as SpawnBulletHole, but the bamboo, cement and grass hits are shifted 0.5
        /// along negative Z instead of 0.2.
        /// </summary>
        public void SpawnBambooBulletHole(IMessage msg) //Environment
        {
            Vector3 data = (Vector3)msg.Data;
            PoolBoss.Spawn("hit_bamboo", new Vector3(data.x, data.y, data.z - 0.5f), Quaternion.identity, transform);
        }

        public void SpawnCementBulletHole(IMessage msg) //Environment
        {
            Vector3 data = (Vector3)msg.Data;
            PoolBoss.Spawn("hit_rock", new Vector3(data.x, data.y, data.z - 0.5f), Quaternion.identity, transform);
            Debug.Log("SpawnCementBulletHole");
        }

        public void SpawnGrassBulletHole(IMessage msg) //Environment
        {
            Vector3 data = (Vector3)msg.Data;
            PoolBoss.Spawn("hit_grass", new Vector3(data.x, data.y, data.z - 0.5f), Quaternion.identity, transform);
        }

        /// <summary>
        /// Hiding-place hits, like the cement hiding-place variant below, spawn at the exact point
        /// with no Z shift.
        /// </summary>
        public void SpawnHidingPlaceBulletHole(IMessage msg) //Environment
        {
            Vector3 data = (Vector3)msg.Data;
            PoolBoss.Spawn("bullethithidingplace_VFX", new Vector3(data.x, data.y, data.z), Quaternion.identity, transform);
        }

        public void SpawnCementHidingPlaceBulletHole(IMessage msg) //Environment
        {
            Vector3 data = (Vector3)msg.Data;
            PoolBoss.Spawn("ap2_hiding_rock deflect", new Vector3(data.x, data.y, data.z), Quaternion.identity, transform);
        }

        /// <summary>
        /// Enemy projectile hits use a smaller 0.1 Z shift.
        /// </summary>
        public void SpawnProjectileExplosion(IMessage msg) //Enemy
        {
            Vector3 data = (Vector3)msg.Data;
            PoolBoss.Spawn("redbullethit_VFX", new Vector3(data.x, data.y, data.z - 0.1f), Quaternion.identity, transform);
        }

        /// <summary>
        /// Spawned with identity rotation at the exact position, then turned -90 degrees about X.
        /// </summary>
        public void SpawnGrenadeExplosion(IMessage msg)
        {
            Vector3 data = (Vector3)msg.Data;
            Transform newExplode = PoolBoss.Spawn("ap2_grenade_explode", data, Quaternion.identity, transform);
            newExplode.transform.Rotate(-90, 0, 0);
        }

        /// <summary>
        /// Data here is a Transform, not a Vector3; the flash spawns at its position and is
        /// parented to it, so it follows the muzzle as it moves.
        /// </summary>
        public void SpawnMuzzleFlash(IMessage msg) //Player
        {
            Transform data = (Transform)msg.Data;
            PoolBoss.Spawn("muzzleshot_VFX", new Vector3(data.transform.position.x, data.transform.position.y, data.transform.position.z), Quaternion.identity, data.transform);
        }

        /// <summary>
        /// Same pattern as the muzzle flash: spawned at and parented to the sent transform.
        /// </summary>
        public void SpawnBulletShell(IMessage msg) //Player
        {
            Transform data = (Transform)msg.Data;
            PoolBoss.Spawn("ap2_bullet shell", new Vector3(data.transform.position.x, data.transform.position.y, data.transform.position.z), Quaternion.identity, data.transform);
        }

        /// <summary>
        /// The instance is stored so DespawnComboAura can remove it later.
        /// </summary>
        public void SpawnComboAura(IMessage msg)
        {
            comboAura = PoolBoss.Spawn("ap2_bullet", new Vector3(auraPosition.transform.position.x, auraPosition.transform.position.y, auraPosition.transform.position.z), Quaternion.identity, auraPosition.transform);
        }

        public void SpawnShieldAura(IMessage msg)
        {
            shieldAura = PoolBoss.Spawn("ap2_defense", new Vector3(auraPosition.transform.position.x, auraPosition.transform.position.y, auraPosition.transform.position.z), Quaternion.identity, auraPosition.transform);
        }

        /// <summary>
        /// The heal aura is not stored, so none of these handlers despawns it.
        /// </summary>
        public void SpawnHealthAura(IMessage msg)
        {
            PoolBoss.Spawn("ap2_heal", new Vector3(auraPosition.transform.position.x, auraPosition.transform.position.y, auraPosition.transform.position.z), Quaternion.identity, auraPosition.transform);
        }

        /// <summary>
        /// The null check covers a deactivation message that arrives before any combo aura was
        /// spawned.
        /// </summary>
        public void DespawnComboAura(IMessage msg)
        {
            if (comboAura != null)
            {
                PoolBoss.Despawn(comboAura);
            }
        }

        public void DespawnShieldAura(IMessage msg)
        {
            if (shieldAura != null)
            {
                PoolBoss.Despawn(shieldAura);
            }
        }
    }
}
