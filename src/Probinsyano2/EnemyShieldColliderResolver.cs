/*
 * Enables or disables the collider group only while the shield object is active. With the shield
 * inactive the call is ignored, and the colliders keep their state.
 */
using DarkTonic.CoreGameKit;
using UnityEngine;

namespace Probinsyano2 {
    public class EnemyShieldColliderResolver : MonoBehaviour {
        [SerializeField]
        private ColliderGroup colliderGroup;
        [SerializeField]
        private GameObject shield;

        public void ResolveColliders(bool value) {
            if(shield.activeSelf) {
                colliderGroup.SetEnabled(value);
            } 
        }
    }
}
