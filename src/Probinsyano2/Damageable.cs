/*
 * Relays a damage amount together with a source transform to OnDamaged. Reset sets that source to
 * this object's own transform when the component is added or reset in the editor.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Probinsyano2 {
    public class Damageable : MonoBehaviour {
        [SerializeField]
        private Transform source;

        [SerializeField]
        public DamageEvent OnDamaged;

        private void Reset() {
            source = transform;
        }

        public void DealDamage(int damageValue) {
            if(OnDamaged != null) {
                OnDamaged.Invoke(damageValue, source);
            }
        }

        [System.Serializable]
        public class DamageEvent : UnityEvent<int, Transform> { }
    }
}
