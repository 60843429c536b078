/*
 * Asset holding an enemy's shooting timings, created from the AP2/Enemies/ShootBehaviour menu. The
 * three values are set in the inspector and exposed read-only, with the warning time defaulting to
 * 0.3.
 */
using UnityEngine;

namespace Probinsyano2 {
    [CreateAssetMenu(menuName = "AP2/Enemies/ShootBehaviour")]
    public class EnemyShootBehaviour : ScriptableObject {
        [SerializeField]
        private float coverTime;
        [SerializeField]
        private float pauseTime;
        [SerializeField]
        private float warningTime = 0.3f;

        public float CoverTime {
            get {
                return coverTime;
            }
        }
        public float PauseTime {
            get {
                return pauseTime;
            }
        }

        public float WarningTime {
            get {
                return warningTime;
            }
        }
    }
}
