// Replacement for Core GameKit (DarkTonic.CoreGameKit): Killable with its hit points, damage, death timer and listeners, KillableListener, KillerInt and KillerFloat.
using System;
using System.Collections;
using UnityEngine;

namespace DarkTonic.CoreGameKit
{
    /// <summary>An int setting of a Killable, read and written through Value.</summary>
    [Serializable]
    public class KillerInt
    {
        int value;

        KillerInt() { }
        internal KillerInt(int value) { this.value = value; }

        public int Value { get { return value; } set { this.value = value; } }
    }

    /// <summary>A float setting of a Killable, read and written through Value.</summary>
    [Serializable]
    public class KillerFloat
    {
        float value;

        KillerFloat() { }
        internal KillerFloat(float value) { this.value = value; }

        public float Value { get { return value; } set { this.value = value; } }
    }

    /// <summary>
    /// Something that can be hurt and killed. Damage first tells every KillableListener on the GameObject
    /// (TakingDamage, or DamagePrevented while invincible), then lowers currentHitPoints (never below 0); at 0
    /// the listeners hear HealthDepleted and the Killable ends: a copy spawned by PoolBoss is despawned
    /// (listeners hear Despawned), any other GameObject is deactivated after its listeners hear Despawned.
    /// Touching another Killable's collider deals that one's attack points.
    /// An ended Killable takes no damage until it is spawned or enabled again, which gives it full hit points.
    /// currentHitPoints is set to hitPoints.Value at Awake and on each pool spawn; until the Killable starts
    /// or takes damage it also follows a hitPoints.Value set after Awake, unless currentHitPoints was set.
    /// </summary>
    public class Killable : MonoBehaviour
    {
        public KillerInt hitPoints = new KillerInt(1);
        public KillerInt atckPoints = new KillerInt(1);
        public int currentHitPoints;
        public bool isInvincible;
        public KillerFloat timerDeathSeconds = new KillerFloat(1f);

        bool ended;
        bool followsHitPoints;
        int hitPointsAtAwake;
        Coroutine deathTimer;

        public int CurrentHitPoints { get { return currentHitPoints; } }

        void Awake()
        {
            ended = false;
            deathTimer = null;
            currentHitPoints = hitPointsAtAwake = hitPoints.Value;
            followsHitPoints = true;
        }

        void OnEnable()
        {
            if (!ended) return;
            ended = false;
            followsHitPoints = false;
            currentHitPoints = hitPoints.Value;
        }

        void Start() { FollowHitPoints(); }

        void FollowHitPoints()
        {
            if (!followsHitPoints) return;
            followsHitPoints = false;
            if (currentHitPoints == hitPointsAtAwake) currentHitPoints = hitPoints.Value;
        }

        /// <summary>Sent by PoolBoss.Spawn: full hit points again, then the listeners hear Spawned.</summary>
        void OnSpawned()
        {
            ended = false;
            followsHitPoints = false;
            currentHitPoints = hitPoints.Value;
            foreach (KillableListener listener in Listeners()) listener.Spawned(this);
        }

        /// <summary>Sent by PoolBoss.Despawn: the death timer stops and the listeners hear Despawned.</summary>
        void OnDespawned()
        {
            StopDeathTimer();
            foreach (KillableListener listener in Listeners()) listener.Despawned();
        }

        /// <summary>Collision damage: a Killable touching another one takes that one's attack points.</summary>
        void OnTriggerEnter(Collider other)
        {
            Killable enemy = other.GetComponent<Killable>();
            if (enemy != null) TakeDamage(enemy.atckPoints.Value, enemy);
        }

        public void TakeDamage(int damagePoints) { TakeDamage(damagePoints, null); }

        public void TakeDamage(int damagePoints, Killable enemy)
        {
            if (ended || !gameObject.activeInHierarchy) return;
            FollowHitPoints();
            if (isInvincible)
            {
                foreach (KillableListener listener in Listeners()) listener.DamagePrevented(damagePoints, enemy);
                return;
            }
            foreach (KillableListener listener in Listeners()) listener.TakingDamage(damagePoints, enemy);
            if (ended || !gameObject.activeInHierarchy) return;
            currentHitPoints = Math.Max(0, currentHitPoints - damagePoints);
            if (currentHitPoints == 0) End();
        }

        /// <summary>Starts (or restarts) the death timer: after timerDeathSeconds.Value seconds the Killable ends as at 0 hit points.</summary>
        public void StartDeathTimer()
        {
            StopDeathTimer();
            if (ended || !gameObject.activeInHierarchy) return;
            deathTimer = StartCoroutine(DeathTimer(timerDeathSeconds.Value));
        }

        public void StopDeathTimer()
        {
            if (deathTimer != null) StopCoroutine(deathTimer);
            deathTimer = null;
        }

        IEnumerator DeathTimer(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            deathTimer = null;
            if (!ended) End();
        }

        void End()
        {
            ended = true;
            StopDeathTimer();
            foreach (KillableListener listener in Listeners()) listener.HealthDepleted();
            if (!IsAlive(this) || !gameObject.activeInHierarchy) return;
            if (PoolBoss.IsSpawned(transform))
            {
                PoolBoss.Despawn(transform);
                return;
            }
            foreach (KillableListener listener in Listeners()) listener.Despawned();
            gameObject.SetActive(false);
        }

        KillableListener[] Listeners()
        {
            return Array.FindAll(gameObject.GetComponents<KillableListener>(), l => IsAlive(l));
        }
    }

    /// <summary>Hears what happens to the Killable on its GameObject; subclasses override what they need.</summary>
    public class KillableListener : MonoBehaviour
    {
        public virtual void Spawned(Killable newKillable) { }
        public virtual void Despawned() { }
        public virtual void TakingDamage(int pointsDamage, Killable enemyHitBy) { }
        public virtual void DamagePrevented(int pointsDamage, Killable enemyHitBy) { }
        public virtual void HealthDepleted() { }
    }
}
