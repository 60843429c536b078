/*
 * Spawns a pooled bullet aimed from origin to target and tweens it there at constant speed. It
 * keeps the bullet in spawn so OnBulletArrive can notify it, kill its tween and report its attack
 * points.
 */
using DarkTonic.CoreGameKit;
using DG.Tweening;
using com.ootii.Messages;
using UnityEngine;

namespace Probinsyano2 {

    public class PlayerShotController : MonoBehaviour {

        private Transform spawn;
        private float bulletTime;

        public void Fire (Vector3 target, Vector3 origin, GameObject bullet, float speed) {

			Vector3 direction = (target - origin).normalized;

            // ShootSpawn
           this.spawn = PoolBoss.Spawn(bullet.transform, origin, Quaternion.LookRotation (direction), PoolBoss.Instance.transform);

            // BulletTime
            bulletTime = Vector3.Distance (target, origin) / speed;            
            // Flight time is distance over speed: 20 units at 40 per second gives 0.5 seconds,
            // which the bullet is told before its tween starts.
            this.spawn.GetComponent<BulletKillableListener> ().BulletSpawned (bulletTime);

            // ShotBullets
            this.spawn.transform.DOMove (target, bulletTime, false);

            MessageDispatcher.SendMessageData ("BulletPoints", target);

        }

        /// <summary>
        /// Acts only on the last bullet fired, since each Fire overwrites spawn.
        /// </summary>
        public void OnBulletArrive () {
            spawn.GetComponent<BulletKillableListener> ().BulletArrived ();
            DG.Tweening.DOTween.Kill (spawn, complete: false);
            Timers.TimersManager.ClearTimer (OnBulletArrive);
            MessageDispatcher.SendMessageData ("BulletArrived", spawn.GetComponent <Killable> ().atckPoints.Value); 

        }
    }
}
