/*
 * Inspector-edited asset holding an enemy weapon's burst settings, plus the prefab, speed and
 * scatter that EnemyWeaponShooter fires for normal and for destructive bullets.
 */
using UnityEngine;

namespace Probinsyano2
{
    [CreateAssetMenu(menuName = "AP2/Enemies/Weapon")]
    public class EnemyWeapon : ScriptableObject
    {
        [SerializeField] private BulletType bullet;
        /// <summary>
        /// The chance per slot, tested as Random.Range(0,1) &lt;= value, that a bullet is
        /// destructive while maxDestructiveBullets is not yet reached.
        /// </summary>
        [Range(0f, 1f)] [SerializeField] private float destructiveChance;
        /// <summary>
        /// This is a float, but FireBurst counts shots in ints against it, so a fraction rounds the
        /// burst up.
        /// </summary>
        [SerializeField] private float burstAmount;
        /// <summary>
        /// Shots per second; FireBurst spaces shots 1/rateOfFire apart.
        /// </summary>
        [SerializeField] private float rateOfFire;
        [SerializeField] private int maxDestructiveBullets;

        public BulletType Bullet => bullet;
        public float DestructiveChance => destructiveChance;
        public float BurstAmount => burstAmount;
        public float RateOfFire => rateOfFire;
        public int MaxDestructiveBullets => maxDestructiveBullets;

        [System.Serializable]
        public class BulletType
        {
            [SerializeField] private BulletProperty normal;
            [SerializeField] private BulletProperty destructive;

            public BulletProperty Normal => normal;
            public BulletProperty Destructive => destructive;
        }

        [System.Serializable]
        public class BulletProperty
        {
            [SerializeField] private GameObject prefab;
            [SerializeField] private float speed;
            [Range(0f, 5f)] [SerializeField] private float scatter;

            public GameObject Prefab => prefab;
            public float Speed => speed;
            public float Scatter => scatter;
        }
    }
}
