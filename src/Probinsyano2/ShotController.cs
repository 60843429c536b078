using DarkTonic.CoreGameKit;
using DG.Tweening;
using UnityEngine;

namespace Probinsyano2 {

    /// <summary>
    /// Fires enemy bullets, like PlayerShotController.Fire with a scatter: the bullet is spawned
    /// from the pool at the origin and moved at the given speed to the target, which is moved up to
    /// scatter units on each screen axis.
    /// </summary>
    public class ShotController : MonoBehaviour {

        public Transform Fire (Vector3 target, Vector3 origin, GameObject bullet, float speed, float scatter) {
            target += new Vector3 (Random.Range (-scatter, scatter), Random.Range (-scatter, scatter), 0f);
            Vector3 direction = (target - origin).normalized;

            Transform spawn = PoolBoss.Spawn (bullet.transform, origin, Quaternion.LookRotation (direction), PoolBoss.Instance.transform);
            spawn.DOMove (target, Vector3.Distance (target, origin) / speed, false);
            return spawn;
        }
    }
}
