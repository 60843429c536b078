/*
 * Forwards damage to one Killable only: the first in order whose GameObject is active and which is
 * not on this transform. With order [inactive A, B, C], B takes the damage; if none qualify, the
 * damage is dropped.
 */
namespace Probinsyano2
{
    using DarkTonic.CoreGameKit;
    using UnityEngine;
    using UnityEngine.Events;

    public class DamageData {
        public int value;
        public Transform target;
    }
    
    public class DamageEvent : UnityEvent<DamageData> {}

    public class DamageDirector : MonoBehaviour {
        [SerializeField]
        private Killable[] order;

        public void TakeDamage(int damage) {
            for (int i = 0; i < order.Length; i++) {
                Killable current = order[i];
                if (current.gameObject.activeSelf && current.transform != transform) {
                    current.TakeDamage(damage);
                    break;
                }
            }
        }
	}
}
