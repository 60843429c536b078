/*
 * Fires one burst from an enemy weapon. On start it decides at random which bullets are
 * destructive, and it raises a warning for each of those bullets ahead of its shot. Warnings and
 * shots share the spacing 1/RateOfFire, but shots are offset by the behaviour's WarningTime, so
 * each warning leads its bullet by that time.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Probinsyano2;
using UnityEngine;

namespace NodeCanvas.Tasks.Enemy
{
    using Node = NodeCanvas.Framework.Node;

    [Category("AP2/Enemies")]
    public class FireBurst : ActionTask
    {
        private static Transform normalAimPoint;
        private static Transform destructiveAimPoint;

        public BBParameter<EnemyWeaponShooter> enemyWeaponShooter;
        public BBParameter<EnemyShootBehaviour> shootBehaviour;
        public BBParameter<EnemyWeapon> weapon;

        public static event Action<EnemyWeaponShooter> OnShotWarning;

        private int shotCount;
        private int warningCount;
        private float shotDelay;
        private float timer;
        private float timeBetweenShots;
        private Animator animator;
        private static string trigger = "Shoot";
        private int destructiveCount;
        private List<bool> bulletList = new List<bool>();

        private Camera mainCam;

        protected override void OnExecute()
        {
            shotCount = 0;
            warningCount = 0;
            shotDelay = shootBehaviour.value.WarningTime;
            timeBetweenShots = 0f;
            timeBetweenShots = 1f / weapon.value.RateOfFire;
            timer = timeBetweenShots;
            bulletList.Clear();

            destructiveCount = 0;
            animator = agent.GetComponent<Animator>();

            GenerateBulletList();
            mainCam = Camera.main;
        }

        protected override void OnUpdate()
        {
            // BurstAmount is a float, so the int counters round a fraction up. With 3.5, shots 0
            // to 3 fire before 4 >= 3.5 ends the task.
            if (shotCount >= weapon.value.BurstAmount)
            {
                EndAction();
                return;
            }

            // With WarningTime 1 and RateOfFire 4, warnings fall at 0, 0.25, 0.5 s and shots at 1,
            // 1.25, 1.5 s. At most one of each fires per frame, so a long frame delays the rest.
            if (warningCount < weapon.value.BurstAmount && elapsedTime >= timeBetweenShots * (warningCount))
            {
                if (bulletList[warningCount])
                    enemyWeaponShooter.value.ShotWarning();
                warningCount++;
            }

            if (elapsedTime >= shotDelay + timeBetweenShots * shotCount)
            {
                Shoot(shotCount);
                shotCount++;
            }
        }

        private void GenerateBulletList()
        {
            for (int i = 0; i < weapon.value.BurstAmount; i++)
            {
                // Once MaxDestructiveBullets is reached, every later slot is normal. For example,
                // 5 slots with cap 2 and chance 0.5 yield 0 to 2 destructive bullets.
                if (destructiveCount < weapon.value.MaxDestructiveBullets)
                {
                    if (UnityEngine.Random.Range(0f, 1f) <= weapon.value.DestructiveChance)
                    {
                        bulletList.Add(true);
                        destructiveCount++;
                    }
                    else
                    {
                        bulletList.Add(false);
                    }
                }
                else
                {
                    bulletList.Add(false);
                }
            }

            // The cap is filled in slot order, so the finished list goes through Shuffle before
            // any shot reads it.
            if (bulletList.Count > 0)
                bulletList.Shuffle();
        }

        private void Shoot(int index)
        {
            animator.SetTrigger(trigger);

            // The animation trigger fires and the slot is used even off screen; only the
            // projectile needs the agent inside the main camera's view.
            if (!agent.transform.IsWithinViewport(mainCam))
                return;

            if (bulletList[index])
                enemyWeaponShooter.value.ShootDestructive(weapon.value);
            else
                enemyWeaponShooter.value.ShootNormal(weapon.value);
        }

        private void SpawnShotWarningIndicator() { }
    }
}
