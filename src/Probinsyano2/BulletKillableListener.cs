/*
 * Handles a pooled bullet's flight. BulletSpawned schedules BulletArrived after the given flight
 * time, and Spawned starts the trail after a near-zero timer delay when isPlayDelay is set.
 */
using Timers;
using UnityEngine;
using com.ootii.Messages;

namespace Probinsyano2 {
    public class BulletKillableListener : DarkTonic.CoreGameKit.KillableListener {
        [SerializeField]
        private WeaponType bullet;
        [SerializeField]
        private ParticleSystem bulletTrail;
        [SerializeField]
        private Transform bulletHitTransform;

        [SerializeField]
        private bool isPlayDelay;

        private int comboBulletsMultiplier;

        public void BulletSpawned(float bulletTime) {
            TimersManager.SetTimer(this, bulletTime, BulletArrived);
        }

        public override void Spawned(DarkTonic.CoreGameKit.Killable newKillable) {
            if(isPlayDelay) {
                TimersManager.SetTimer(this, 0.00001f, PlayBulletTrail);
            }
        }

        public void PlayBulletTrail() {
            bulletTrail.Play();
        }

        /// <summary>
        /// On arrival the trail stops, the pending timer is cleared and the bullet goes back to the
        /// pool. A BulletArrived message then carries the Killable's attack points, and it is sent
        /// once the flight time has elapsed rather than at spawn.
        /// </summary>
        public void BulletArrived() {
            bulletTrail.Stop();

            TimersManager.ClearTimer(BulletArrived);

            DarkTonic.CoreGameKit.PoolBoss.Despawn(transform);

            MessageDispatcher.SendMessageData("BulletArrived", GetComponent<DarkTonic.CoreGameKit.Killable>().atckPoints.Value);
        }

        public override void Despawned() {
        }
    }
}
