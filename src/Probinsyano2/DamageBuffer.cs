/*
 * Filters and records damage before passing it on. A hit on a target outside the main camera's
 * viewport can be dropped. The last accepted hit is kept in one DamageData object that other
 * components read through the DamageData property.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Probinsyano2 {
    public class DamageBuffer : MonoBehaviour {
        private DamageData dmgData;

        [SerializeField]
        private bool ignoreDamageIfNotVisible;

        [SerializeField]
        private DarkTonic.CoreGameKit.Killable killable;

        public UnityEvents.I OnDamaged;
        public TransformEvent OnDamageGetLocation;

        private Camera mainCam;

        public DamageData DamageData { get { return dmgData; } }

        void Awake() {
            dmgData = new DamageData();
            mainCam = Camera.main;
        }

        public void DealDamage(int damageValue, Transform target) {

            // Camera.main is fetched again here in case there was none when Awake ran.
            if(mainCam == null) {
                mainCam = Camera.main;
            }

            if(ignoreDamageIfNotVisible && !target.IsWithinViewport(mainCam)) {
                return;
            }

            // The stored value is capped at the Killable's remaining hit points: 50 damage against
            // 30 hit points records 30, while OnDamaged still receives the uncapped 50. The same
            // DamageData instance is reused, so each hit overwrites the last.
            dmgData.value = killable != null ? Mathf.Min(killable.CurrentHitPoints, damageValue) : damageValue;
            dmgData.target = target;

            if(OnDamageGetLocation != null) {
                OnDamageGetLocation.Invoke(target);
            }

            if(OnDamaged != null) {
                OnDamaged.Invoke(damageValue);
            }
        }
    }

    [Serializable]
    public class TransformEvent : UnityEvent<Transform> { }
}
