/*
 * Fires enemy bullets through a ShotController at one of two tagged aim targets, leading each shot
 * by the target's velocity times the computed intercept time. ShotWarning spawns a queued warning
 * indicator in advance, and a destructive shot hands the fired bullet to ShotWarningHandler, which
 * attaches the oldest queued indicator to it. The aim targets live in static fields, so all
 * shooters share the last lookup.
 */
using UnityEngine;
using RootMotion.FinalIK;

namespace Probinsyano2
{
    public class EnemyWeaponShooter : MonoBehaviour
    {
        [SerializeField] private ShotController shotController;
        [SerializeField] private Transform origin;
        [SerializeField] private AimIK aimIK;
        [SerializeField] private ShotWarningHandler shotWarningHandler;

        private static AimTargetTracker normalAimPoint;
        private static AimTargetTracker destructiveAimPoint;

        private float shotDelay = 0.5f;

        public Transform ShotOrigin => origin;
        public float ShotDelay => shotDelay;

        private void OnSpawned()
        {
            // Find list of aim targets
            normalAimPoint = GameObject.FindGameObjectWithTag("NormalTarget").GetComponent<AimTargetTracker>();
            destructiveAimPoint = GameObject.FindGameObjectWithTag("DestructiveTarget").GetComponent<AimTargetTracker>();

            // AimIK always tracks the normal target; destructive shots aim by position only.
            aimIK.solver.target = normalAimPoint.transform;
        }

        public void ShootNormal(EnemyWeapon weapon)
        {
            // The lead uses the bullet speed of the kind being fired, so normal and destructive
            // shots lead differently.
            Vector3 lead = CalculateLead(normalAimPoint.transform.position, normalAimPoint.Velocity, weapon.Bullet.Normal.Speed);
            ShootNormal(normalAimPoint.transform.position + lead, weapon);
        }

        public void ShootNormal(Vector3 target, EnemyWeapon weapon)
        {
            GameObject bulletPrefab = weapon.Bullet.Normal.Prefab;
            float speed = weapon.Bullet.Normal.Speed;
            float scatter = weapon.Bullet.Normal.Scatter;

            shotController.Fire(target, origin.position, bulletPrefab, speed, scatter);
        }

        public void ShootDestructive(EnemyWeapon weapon)
        {
            Vector3 lead = CalculateLead(destructiveAimPoint.transform.position, destructiveAimPoint.Velocity, weapon.Bullet.Destructive.Speed);
            ShootDestructive(destructiveAimPoint.transform.position + lead, weapon);
        }

        public void ShootDestructive(Vector3 target, EnemyWeapon weapon)
        {
            GameObject bulletPrefab = weapon.Bullet.Destructive.Prefab;
            float speed = weapon.Bullet.Destructive.Speed;
            float scatter = weapon.Bullet.Destructive.Scatter;

            // Fire returns the spawned bullet's transform, which becomes the indicator's follow
            // target.
            Transform bulletFollowTarget = shotController.Fire(target, origin.position, bulletPrefab, speed, scatter);

            if (shotWarningHandler != null)
                shotWarningHandler.AttachIndicatorTo(bulletFollowTarget.transform, destructiveAimPoint.transform);
        }

        public void ShotWarning()
        {
            if (shotWarningHandler != null)
                shotWarningHandler.SpawnIndicator();
        }

        private Vector3 CalculateLead(Vector3 targetPos, Vector3 targetVelocity, float projectileSpeed)
        {
            // The relative position is taken from this transform, not the muzzle origin. The
            // shooter is treated as still, so the relative velocity is the target's own.
            var relativePos = targetPos - transform.position;
            var relativeVel = targetVelocity;
            var time = InterceptTime(projectileSpeed, relativePos, relativeVel);
            return relativeVel * time;
        }

        private float InterceptTime(float projectileSpeed, Vector3 relativePos, Vector3 relativeVel)
        {
            var sqrSpeed = relativeVel.sqrMagnitude;
            if (sqrSpeed < 0.00001f) 
                return 0f;
            
            // Solves |p + v t| = s t, that is (v·v − s²) t² + 2(v·p) t + p·p = 0; a still target
            // needs no lead.
            var sqrCoeff = sqrSpeed - projectileSpeed * projectileSpeed;
            if (Mathf.Abs(sqrCoeff) < 0.00001f)
            {
                // When target and bullet speeds match, the square term vanishes and the equation
                // becomes linear: t = −p·p / (2 v·p).
                var coeff = -relativePos.sqrMagnitude / (2f * Vector3.Dot(relativeVel, relativePos));
                return Mathf.Max(0f, coeff);
            }
            var linearCoeff = Vector3.Dot(relativeVel, relativePos) * 2f;
            var sqrtPart = linearCoeff * linearCoeff - 4f * sqrCoeff * relativePos.sqrMagnitude;

            // Example: a target 10 m away moving away at 3 m/s, with bullet speed 13 m/s, gives a
            // = −160, b = 60, c = 100 and discriminant 67600. The roots are −0.625 and 1, so t = 1
            // and the lead is 3 m.
            if (sqrtPart > 0f) //2 solutions
            {
                var sqrtResult = Mathf.Sqrt(sqrtPart);

                var coeffAdd = (-linearCoeff + sqrtResult) / (2f * sqrCoeff);
                var coeffSub = (-linearCoeff - sqrtResult) / (2f * sqrCoeff);
                // The smallest positive root is the earliest hit. With no positive root the result
                // is 0, which aims at the current position.
                if (coeffAdd > 0f)
                    return (coeffSub > 0f) ? Mathf.Min(coeffAdd, coeffSub) : coeffAdd;
                return Mathf.Max(0f, coeffSub);
            }

            //1 solution (sqrtPart == 0) OR complex (sqrtPart < 0)
            return sqrtPart < 0f ? 0f : Mathf.Max(-linearCoeff / (2f * sqrCoeff), 0f);
        }
    }
}
