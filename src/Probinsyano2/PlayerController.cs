/*
 * Turns single-finger touch input into aiming and shooting for the player character, and resolves
 * bullet hits that are reported through messages. The touch handlers cast a ray from the touched
 * screen point and aim the AimIK and LookAtIK targets at the hit. They publish tap, hold and
 * release state both as MessageDispatcher messages and as blackboard values (isRelease,
 * isMultiTap, isProjectileHit). A separate message flow delivers each shot: "BulletPoints" stores
 * the impact point, then "BulletArrived" queries colliders around it, picks a target, applies
 * damage and requests a bullet-hole effect. isShooting and a fire-rate timer gate repeated taps,
 * and isRunningShoot switches to a second raycast path that uses its own layer exclusion.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

using UnityEngine;
using Random = UnityEngine.Random;

using RootMotion.FinalIK;

using HedgehogTeam.EasyTouch;
using com.ootii.Messages;

using DarkTonic.CoreGameKit;
using Timers;
using XScripts;

using NodeCanvas.Framework;

namespace Probinsyano2
{
    public class PlayerController : MonoBehaviour
    {
        #region PLAYER VARIABLES

        /// <summary>
        /// Pushed to EasyTouch only in Awake, so later changes take effect only on the next Awake.
        /// </summary>
        public float longTapTime;
        /// <summary>
        /// OnTap fires for accepted taps and deflections, OnTouchDown for each accepted hold
        /// update, OnTapRelease on every single-finger lift, and OnRedBulletDeflect when a
        /// destructive bullet is struck or a deflection message arrives.
        /// </summary>
        public UnityEngine.Events.UnityEvent OnTap, OnTouchDown, OnTapRelease, OnRedBulletDeflect;
        /// <summary>
        /// Gates touch start and hold handling only; On_TouchUp ignores it, so a release is still
        /// recorded after input has been turned off.
        /// </summary>
        public bool isTouchEnabled = true;
        public AimIK thisAimIK;
        public LookAtIK thisLookAtIk;
        public Transform aimTarget;
        public Transform limitTarget;
        /// <summary>
        /// Shared by every raycast in this class and overwritten by each touch, so it is only
        /// meaningful right after the raycast that filled it.
        /// </summary>
        public RaycastHit rayHit;
        /// <summary>
        /// Holds the x and y of the last accepted hit point; z is dropped.
        /// </summary>
        public Vector2 currentRay;
        /// <summary>
        /// Added to every touch position before the ray is built; for example, a touch at (400,
        /// 300) with offset (0, 40) casts through (400, 340).
        /// </summary>
        public Vector2 offset;
        /// <summary>
        /// Supplies the y and z of the aim point whenever a RestrictedArea is hit; only x comes
        /// from the hit.
        /// </summary>
        public GameObject limitPosition;
        public Blackboard playerBlackboard;
        public Transform rayTrans;
        /// <summary>
        /// isTapReleased mirrors the blackboard's isRelease. isHold is true from the first hold
        /// update until touch up. isRunningShoot selects the raycast path in both touch handlers.
        /// </summary>
        public bool isTapReleased, isHold, isRunningShoot;
        public bool isEnemy;
        /// <summary>
        /// isShooting blocks new non-bullet taps until WaitFireRate clears it; isMultiTapping
        /// mirrors the blackboard's isMultiTap.
        /// </summary>
        private bool isShooting, isMultiTapping;
        /// <summary>
        /// cameraCenter and currentCameraHit are scratch values for the screen-half test on the
        /// running path; animStateID is stepped by ChangeAnim and sent to the CameraLimit animator
        /// float.
        /// </summary>
        private float cameraCenter, currentCameraHit, animStateID;
        /// <summary>
        /// Passed to TimersManager together with WaitFireRate each time a tap starts a shot; hits
        /// on bullets and hold updates do not use it.
        /// </summary>
        public float currentFireRate;

        [SerializeField]
        private LayerMask sphereMask, touchMask, holdMask;
        [SerializeField]
        private float hitRadius;
        [SerializeField]
        private int bulletDamage;

        /// <summary>
        /// Distances of the filtered colliders, in the order OverlapSphere returned them.
        /// </summary>
        [SerializeField]
        private List<float> distanceN;
        /// <summary>
        /// SerializeField shows these query results in the Inspector; every call to
        /// SpawnOverLapSphere replaces them.
        /// </summary>
        [SerializeField]
        private Collider[] objectsNear;
        [SerializeField]
        private List<Collider> filteredEnemy;
        /// <summary>
        /// nearestObject is the pick of the latest query and is null when that query found nothing;
        /// lastNearestObject keeps the last non-null pick and is the fallback for OnBulletArrived.
        /// </summary>
        [SerializeField]
        private Collider nearestObject, lastNearestObject;
        /// <summary>
        /// Impact point from the most recent BulletPoints message; it stays Vector3.zero until the
        /// first one arrives.
        /// </summary>
        private Vector3 lastBulletPoint;

        /// <summary>
        /// Static, so one value is shared by every PlayerController; this class only reads it,
        /// through GetShootingEnable.
        /// </summary>
        public static bool isShootingEnabled;

        #endregion

        #region PLAYER COMPONENTS

        [SerializeField]
        private Animator playerAnim;

        #endregion

        public void Awake()
        {
            // Done in Awake, which Unity runs before OnEnable, so the threshold is set before the
            // touch handlers are subscribed.
            EasyTouch.SetLongTapTime(longTapTime);
        }

        public void Start()
        {
            // Turns off Unity multi-touch input, in line with the single-touch checks in every
            // handler.
            Input.multiTouchEnabled = false;
            // Starts in the released state, but the blackboard's isRelease is not written until
            // the first touch event.
            isTapReleased = true;
        }

        private void OnEnable()
        {
            // The EasyTouch events are static and hold the handler delegates, so the handlers are
            // removed again in OnDisable and OnDestroy; otherwise they would keep calling into a
            // disabled or destroyed controller.
            EasyTouch.On_TouchStart += On_TouchStart;
            EasyTouch.On_TouchDown += On_TouchDown;
            EasyTouch.On_TouchUp += On_TouchUp;

            // For each shot, BulletPoints must arrive before BulletArrived, because
            // OnBulletArrived queries around the point that GetBulletTransform stored.
            MessageDispatcher.AddListener("BulletPoints", GetBulletTransform);
            MessageDispatcher.AddListener("BulletArrived", OnBulletArrived);
            MessageDispatcher.AddListener("OnBulletDeflected", OnBulletDeflected);
        }

        private void OnDisable()
        {
            EasyTouch.On_TouchStart -= On_TouchStart;
            EasyTouch.On_TouchDown -= On_TouchDown;
            EasyTouch.On_TouchUp -= On_TouchUp;

            MessageDispatcher.RemoveListener("BulletPoints", GetBulletTransform);
            MessageDispatcher.RemoveListener("BulletArrived", OnBulletArrived);
            MessageDispatcher.RemoveListener("OnBulletDeflected", OnBulletDeflected);
        }

        private void OnDestroy()
        {
            // Removing a C# event handler that is no longer subscribed has no effect, so repeating
            // the OnDisable removals here changes nothing when OnDisable already ran.
            EasyTouch.On_TouchStart -= On_TouchStart;
            EasyTouch.On_TouchDown -= On_TouchDown;
            EasyTouch.On_TouchUp -= On_TouchUp;

            MessageDispatcher.RemoveListener("BulletPoints", GetBulletTransform);
            MessageDispatcher.RemoveListener("BulletArrived", OnBulletArrived);
            MessageDispatcher.RemoveListener("OnBulletDeflected", OnBulletDeflected);
        }

        /// <summary>
        /// Handles the start of a single-finger touch: it casts a ray through the touched point and
        /// acts on the layer hit. It removes a destructive bullet, aims at a restricted-area point,
        /// or aims at the hit and queries nearby targets. Taps on anything other than a bullet are
        /// ignored while isShooting is set.
        /// </summary>
        public void On_TouchStart(Gesture gesture)
        {
            // Multi-finger touches and disabled input fall through with no effect.
            if (gesture.touchCount <= 1 && isTouchEnabled)
            {
                if (!isRunningShoot)
                {
                    // The non-running path zeroes head weight and points both IK solvers back at
                    // aimTarget, which undoes any limitTarget left by the running path.
                    thisLookAtIk.solver.headWeight = 0.0f;
                    thisAimIK.solver.target = aimTarget;
                    thisLookAtIk.solver.target = aimTarget;
                    Ray gestureRay = Camera.main.ScreenPointToRay(new Vector2(gesture.position.x + offset.x, gesture.position.y + offset.y));

                    // touchMask decides what a tap can hit; a miss changes no state, although the
                    // IK settings above have already been applied.
                    if (Physics.Raycast(gestureRay, out rayHit, Mathf.Infinity, touchMask))
                    {
                        int hitLayer = rayHit.collider.gameObject.layer;

                        // Hits on these three layers end the tap quietly: there is no OnTap and no
                        // state change beyond the IK reset.
                        if (hitLayer == LayerMask.NameToLayer("HidingArea")
                            || hitLayer == LayerMask.NameToLayer("Drops")
                            || hitLayer == LayerMask.NameToLayer("UI"))
                        {
                            return;
                        }

                        // A struck destructive bullet is removed whatever isShooting is, and no
                        // fire-rate timer starts, so bullets can be cleared between shots.
                        if (hitLayer == LayerMask.NameToLayer("DestructiveBullet"))
                        {
                            playerBlackboard["isProjectileHit"] = true;

                            aimTarget.position = new Vector3(rayHit.point.x, rayHit.point.y, rayHit.point.z);

                            // The explosion is placed at the bullet's transform position, not at
                            // the ray's hit point.
                            MessageDispatcher.SendMessageData("SpawnProjectileExplosion",
                                rayHit.collider.transform.position);

                            // The position was read before Despawn, and Vector3 is a struct, so
                            // the message already holds its own copy.
                            PoolBoss.Despawn(rayHit.collider.transform);

                            OnRedBulletDeflect.Invoke();

                            MessageDispatcher.SendMessage("OnTap", 0.0f);
                            OnTap.Invoke();
                            isTapReleased = false;
                            playerBlackboard["isRelease"] = isTapReleased; //action state
                        }
                        else if (hitLayer == LayerMask.NameToLayer("RestrictedArea"))
                        {
                            // Restricted area: x follows the hit, while y and z come from
                            // limitPosition. For example, a hit at (3, 0.5, 12) with limitPosition
                            // at (0, 1.6, 8) aims at (3, 1.6, 8). No overlap query runs here, so
                            // nearestObject keeps its value.
                            if (!isShooting)
                            {
                                aimTarget.position = new Vector3(rayHit.point.x,
                                    limitPosition.transform.position.y, limitPosition.transform.position.z);

                                currentRay = new Vector2(rayHit.point.x, rayHit.point.y);

                                // isShooting is set before the timer is scheduled, and only
                                // WaitFireRate clears it again.
                                isShooting = true;
                                TimersManager.SetTimer(this, currentFireRate, WaitFireRate);

                                MessageDispatcher.SendMessage("OnTap", 0.0f);
                                OnTap.Invoke();
                                isTapReleased = false;
                                playerBlackboard["isRelease"] = isTapReleased; //action state
                            }
                        }
                        else if (!isShooting)
                        {
                            thisLookAtIk.solver.target = aimTarget;

                            // Ordinary hit: aim straight at the hit point, then run an overlap
                            // query there so nearestObject reflects what the tap landed near.
                            aimTarget.position = new Vector3(rayHit.point.x, rayHit.point.y, rayHit.point.z);

                            currentRay = new Vector2(rayHit.point.x, rayHit.point.y);

                            MessageDispatcher.SendMessage("OnTap", 0.0f);
                            isShooting = true;
                            SpawnOverLapSphere(new Vector3(rayHit.point.x, rayHit.point.y, rayHit.point.z), hitRadius);
                            TimersManager.SetTimer(this, currentFireRate, WaitFireRate);

                            OnTap.Invoke();
                            isTapReleased = false;
                            playerBlackboard["isRelease"] = isTapReleased; //action state
                        }
                    }
                }
                else
                {
                    // Running mask: OR the bits of the ten listed layers, then complement, so the
                    // ray hits every layer except those. DestructiveBullet is not in this list, so
                    // taps on the running path can still strike bullets.
                    int runningMask = ~((1 << LayerMask.NameToLayer("HidingArea"))
                        | (1 << LayerMask.NameToLayer("TriggerLoader")) | (1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("Markers"))
                        | (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("PlayerTriggerLoader")) | (1 << LayerMask.NameToLayer("RestrictedArea"))
                        | (1 << LayerMask.NameToLayer("Drops")) | (1 << LayerMask.NameToLayer("WallColliders")) | (1 << LayerMask.NameToLayer("PlayerProjectile")));

                    Ray runningRay = Camera.main.ScreenPointToRay(new Vector2(gesture.position.x + offset.x, gesture.position.y + offset.y));

                    if (Physics.Raycast(runningRay, out rayHit, Mathf.Infinity, runningMask))
                    {
                        int hitLayer = rayHit.collider.gameObject.layer;

                        if (hitLayer == LayerMask.NameToLayer("RestrictedArea"))
                        {
                            if (!isShooting)
                            {
                                aimTarget.position = new Vector3(rayHit.point.x,
                                    limitPosition.transform.position.y, limitPosition.transform.position.z);

                                currentRay = new Vector2(rayHit.point.x, rayHit.point.y);

                                MessageDispatcher.SendMessage("OnTap", 0.0f);
                                OnTap.Invoke();
                                isShooting = true;
                                TimersManager.SetTimer(this, currentFireRate, WaitFireRate);
                                isTapReleased = false;
                                playerBlackboard["isRelease"] = isTapReleased; //action state
                            }
                        }
                        else if (hitLayer == LayerMask.NameToLayer("DestructiveBullet"))
                        {
                            // Unlike the non-running path, this also records currentRay before the
                            // bullet is removed.
                            playerBlackboard["isProjectileHit"] = true;

                            aimTarget.position = new Vector3(rayHit.point.x, rayHit.point.y, rayHit.point.z);

                            currentRay = new Vector2(rayHit.point.x, rayHit.point.y);

                            Debug.Log("targetdestroyed");

                            MessageDispatcher.SendMessageData("SpawnProjectileExplosion",
                                rayHit.collider.transform.position);

                            PoolBoss.Despawn(rayHit.collider.transform);

                            OnRedBulletDeflect.Invoke();

                            MessageDispatcher.SendMessage("OnTap", 0.0f);
                            OnTap.Invoke();
                            isTapReleased = true;
                            playerBlackboard["isRelease"] = isTapReleased; //action state
                        }
                        else if (!isShooting)
                        {
                            // Integer division, because Screen.width is an int: a 1081-pixel-wide
                            // screen gives a centre of 540.
                            cameraCenter = Screen.width / 2;
                            // The value returned by Clamp is compared with the centre to decide
                            // which target the IK follows.
                            currentCameraHit = gesture.position.x.Clamp(cameraCenter - 5, Screen.width);

                            // Left half (at or below the centre): aim and look at limitTarget with
                            // head weight 0.3 and send animStateID to CameraLimit. Right half:
                            // follow aimTarget with head weight 0.4.
                            if (currentCameraHit <= cameraCenter)
                            {
                                // ChangeAnim updates animStateID before its first yield, so
                                // SetFloat on the next line already sees the new value.
                                StartCoroutine(ChangeAnim(0.5f, animStateID, 0.0f));
                                playerAnim.SetFloat("CameraLimit", animStateID);
                                thisLookAtIk.solver.headWeight = 0.3f;
                                thisAimIK.solver.target = limitTarget;
                                thisLookAtIk.solver.target = limitTarget;
                            }
                            else
                            {
                                StartCoroutine(ChangeAnim(0.5f, animStateID, 0.0f));
                                thisLookAtIk.solver.headWeight = 0.4f;
                                thisAimIK.solver.target = aimTarget;
                                thisLookAtIk.solver.target = aimTarget;
                            }

                            // aimTarget moves to the hit even when the IK follows limitTarget, so
                            // a later switch back to aimTarget picks up this point.
                            aimTarget.position = new Vector3(rayHit.point.x, rayHit.point.y, rayHit.point.z);

                            limitTarget.position = new Vector3(limitTarget.position.x, limitTarget.position.y, limitTarget.position.z);

                            SpawnOverLapSphere(new Vector3(rayHit.point.x, rayHit.point.y, rayHit.point.z), hitRadius);

                            currentRay = new Vector2(rayHit.point.x, rayHit.point.y);

                            MessageDispatcher.SendMessage("OnTap", 0.0f);
                            isShooting = true;
                            SpawnOverLapSphere(new Vector3(rayHit.point.x, rayHit.point.y, rayHit.point.z), hitRadius);
                            TimersManager.SetTimer(this, currentFireRate, WaitFireRate);

                            OnTap.Invoke();
                            isTapReleased = false;
                            playerBlackboard["isRelease"] = isTapReleased; //action state
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles an ongoing single-finger touch. Every call restarts the multi-tap window, and
        /// re-aiming happens only once actionTime exceeds 0.2, using holdMask on the non-running
        /// path. Unlike a tap, a hold ignores isShooting, schedules no fire-rate timer, and reports
        /// "OnHold" and OnTouchDown instead of OnTap.
        /// </summary>
        public void On_TouchDown(Gesture gesture)
        {
            if (gesture.touchCount <= 1 && isTouchEnabled)
            {
                // Clearing before setting leaves the freshly set 0.2 timer as the one that ends
                // the multi-tap flag.
                ClearMultiTap();
                MultiTapCounter();

                // At 0.2 or below, only the multi-tap flag changes, and isHold keeps its previous
                // value.
                if (gesture.actionTime > 0.2f)
                {
                    isHold = true;
                    if (!isRunningShoot)
                    {
                        thisLookAtIk.solver.headWeight = 0.0f;
                        thisAimIK.solver.target = aimTarget;
                        thisLookAtIk.solver.target = aimTarget;
                        Ray gestureRay = Camera.main.ScreenPointToRay(new Vector2(gesture.position.x + offset.x, gesture.position.y + offset.y));

                        if (Physics.Raycast(gestureRay, out rayHit, Mathf.Infinity, holdMask))
                        {
                            int hitLayer = rayHit.collider.gameObject.layer;

                            if (hitLayer == LayerMask.NameToLayer("HidingArea")
                                || hitLayer == LayerMask.NameToLayer("Drops")
                                || hitLayer == LayerMask.NameToLayer("UI"))
                            {
                                return;
                            }

                            // A bullet hit during a hold is removed the same way as in a tap, but
                            // here isRelease is reported as true and OnRedBulletDeflect is not
                            // raised.
                            if (hitLayer == LayerMask.NameToLayer("DestructiveBullet"))
                            {
                                playerBlackboard["isProjectileHit"] = true;

                                aimTarget.position = new Vector3(rayHit.point.x, rayHit.point.y, rayHit.point.z);

                                currentRay = new Vector2(rayHit.point.x, rayHit.point.y);

                                MessageDispatcher.SendMessageData("SpawnProjectileExplosion",
                                    rayHit.collider.transform.position);

                                PoolBoss.Despawn(rayHit.collider.transform);

                                MessageDispatcher.SendMessage("OnHold", 0.0f);
                                OnTouchDown.Invoke();
                                isTapReleased = true;
                                playerBlackboard["isRelease"] = isTapReleased; //action state
                            }
                            else if (hitLayer == LayerMask.NameToLayer("RestrictedArea"))
                            {
                                // Same restricted-area rule as in On_TouchStart: only x comes from
                                // the hit.
                                aimTarget.position = new Vector3(rayHit.point.x,
                                    limitPosition.transform.position.y, limitPosition.transform.position.z);

                                currentRay = new Vector2(rayHit.point.x, rayHit.point.y);
                                isTapReleased = false;
                                playerBlackboard["isRelease"] = isTapReleased; //action state
                                MessageDispatcher.SendMessage("OnHold", 0.0f);
                                OnTouchDown.Invoke();
                            }
                            else
                            {
                                thisLookAtIk.solver.target = aimTarget;

                                aimTarget.position = new Vector3(rayHit.point.x, rayHit.point.y, rayHit.point.z);

                                currentRay = new Vector2(rayHit.point.x, rayHit.point.y);

                                // The overlap query runs on every hold update, so nearestObject
                                // follows the finger as it moves.
                                SpawnOverLapSphere(new Vector3(rayHit.point.x, rayHit.point.y, rayHit.point.z), hitRadius);

                                isTapReleased = false;
                                playerBlackboard["isRelease"] = isTapReleased;

                                MessageDispatcher.SendMessage("OnHold", 0.0f);
                                OnTouchDown.Invoke();
                            }
                        }
                    }
                    else
                    {
                        // Same exclusions as the running tap mask plus DestructiveBullet, so
                        // bullets are never struck while holding on the running path.
                        int runningMask = ~((1 << LayerMask.NameToLayer("HidingArea"))
                                | (1 << LayerMask.NameToLayer("TriggerLoader")) | (1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("Markers"))
                                | (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("PlayerTriggerLoader")) | (1 << LayerMask.NameToLayer("RestrictedArea"))
                                | (1 << LayerMask.NameToLayer("DestructiveBullet")) | (1 << LayerMask.NameToLayer("Drops")) | (1 << LayerMask.NameToLayer("WallColliders"))
                                | (1 << LayerMask.NameToLayer("PlayerProjectile")));

                        Ray runningRay = Camera.main.ScreenPointToRay(new Vector2(gesture.position.x + offset.x, gesture.position.y + offset.y));

                        if (Physics.Raycast(runningRay, out rayHit, Mathf.Infinity, runningMask))
                        {
                            if (rayHit.collider.gameObject.layer == LayerMask.NameToLayer("RestrictedArea"))
                            {
                                aimTarget.position = new Vector3(rayHit.point.x,
                                    limitPosition.transform.position.y, limitPosition.transform.position.z);

                                currentRay = new Vector2(rayHit.point.x, rayHit.point.y);
                                isTapReleased = false;
                                playerBlackboard["isRelease"] = isTapReleased; //action state
                                MessageDispatcher.SendMessage("OnHold", 0.0f);
                                OnTouchDown.Invoke();
                            }
                            else
                            {
                                // Same left or right screen-half rule as the running tap in
                                // On_TouchStart.
                                cameraCenter = Screen.width / 2;
                                currentCameraHit = gesture.position.x.Clamp(cameraCenter - 5, Screen.width);

                                if (currentCameraHit <= cameraCenter)
                                {
                                    StartCoroutine(ChangeAnim(0.5f, animStateID, 0.0f));
                                    playerAnim.SetFloat("CameraLimit", animStateID);
                                    thisLookAtIk.solver.headWeight = 0.3f;
                                    thisAimIK.solver.target = limitTarget;
                                    thisLookAtIk.solver.target = limitTarget;
                                }
                                else
                                {
                                    StartCoroutine(ChangeAnim(0.5f, animStateID, 0.0f));
                                    thisLookAtIk.solver.headWeight = 0.4f;
                                    thisAimIK.solver.target = aimTarget;
                                    thisLookAtIk.solver.target = aimTarget;
                                }

                                aimTarget.position = new Vector3(rayHit.point.x, rayHit.point.y, rayHit.point.z);

                                limitTarget.position = new Vector3(limitTarget.position.x, limitTarget.position.y, limitTarget.position.z);

                                currentRay = new Vector2(rayHit.point.x, rayHit.point.y);

                                SpawnOverLapSphere(new Vector3(rayHit.point.x, rayHit.point.y, rayHit.point.z), hitRadius);

                                isTapReleased = false;
                                playerBlackboard["isRelease"] = isTapReleased;
                                MessageDispatcher.SendMessage("OnHold", 0.0f);
                                OnTouchDown.Invoke();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets isRelease to true, sends "OnTapRelease" and clears isHold. isShooting is left to
        /// its timer, so a quick second tap can still be blocked.
        /// </summary>
        public void On_TouchUp(Gesture gesture)
        {
            if (gesture.touchCount <= 1)
            {
                isTapReleased = true;
                playerBlackboard["isRelease"] = isTapReleased;
                MessageDispatcher.SendMessage("OnTapRelease", 0.0f);
                OnTapRelease.Invoke();
                isHold = false;
            }
        }

        /// <summary>
        /// Finds the collider a shot should resolve to around center. Colliders on the eight enemy,
        /// armour and hostage layers win over any other layer even when they are farther away; only
        /// when none is present is the nearest collider of any layer taken. Example: a wall at 0.2
        /// and an EnemyBody at 0.8 yield the EnemyBody.
        /// </summary>
        public void SpawnOverLapSphere(Vector3 center, float radius)
        {
            // Reset first, so a query that finds nothing leaves nearestObject null instead of the
            // previous pick.
            objectsNear = null;
            nearestObject = null;
            distanceN.Clear();
            filteredEnemy.Clear();

            // sphereMask limits which layers can be found at all; the layer names below are
            // matched only among those.
            objectsNear = Physics.OverlapSphere(center, radius, sphereMask);
            // The early return keeps lastNearestObject from the previous query, which
            // OnBulletArrived falls back to.
            if (objectsNear.Length == 0)
                return;

            for (int i = 0; i < objectsNear.Length; i++)
            {
                // Matching is by layer name, so renaming a layer in the project settings drops it
                // from this list without any error.
                var layerName = LayerMask.LayerToName(objectsNear[i].gameObject.layer);

                switch (layerName)
                {
                    case "Kevlar":
                    case "Helmet":
                    case "Shield":
                    case "SpecialEnemyHead":
                    case "SpecialEnemyBody":
                    case "EnemyHead":
                    case "EnemyBody":
                    case "Hostage":
                        {
                            filteredEnemy.Add(objectsNear[i]);
                            distanceN.Add(Vector3.Distance(center, objectsNear[i].transform.position));
                        }
                        break;
                }
            }

            if (filteredEnemy.Count > 0)
            {
                // Ascending distance to center, so First is the closest filtered collider.
                filteredEnemy.Sort((x, y) => Vector3.Distance(x.transform.position, center).CompareTo(Vector3.Distance(y.transform.position, center)));
                nearestObject = filteredEnemy.First();
            }
            else
            {
                // OrderBy is a stable ascending sort, so ties keep the order OverlapSphere
                // returned.
                var tempColls = objectsNear.OrderBy(x => Vector3.Distance(center, x.transform.position)).ToList();

                if (objectsNear != null)
                {
                    nearestObject = tempColls.First();
                    lastNearestObject = nearestObject;
                }
                else
                    return;
            }

            // Both branches reach this point with a non-null pick, so lastNearestObject is only
            // ever replaced by a real collider.
            lastNearestObject = nearestObject;
        }

        /// <summary>
        /// Resolves a bullet impact: reads the damage from the message, queries around
        /// lastBulletPoint, falls back to the previous target if that query is empty, applies
        /// damage, then asks for a matching bullet-hole effect. msg.Data must be a boxed int, or
        /// the cast throws.
        /// </summary>
        public void OnBulletArrived(IMessage msg)
        {
            bulletDamage = (int)msg.Data;
            SpawnOverLapSphere(lastBulletPoint, hitRadius);

            // Fallback: an empty query at the impact point still hits the collider chosen by the
            // last non-empty query, which may have come from a touch rather than from this bullet.
            if (nearestObject == null)
            {
                nearestObject = lastNearestObject;
            }
            // Both are null only when no query has found anything yet.
            if (nearestObject == null)
                return;

            // The layer name is read after the fallback, so the hit effect follows the target hit.
            var layerName = LayerMask.LayerToName(nearestObject.gameObject.layer);

            // Damageable takes priority; the Killable path is reached only for objects on the
            // Destroyable layer that have no Damageable.
            if (nearestObject.transform.GetComponent<Damageable>() != null)
            {
                nearestObject.transform.GetComponent<Damageable>().DealDamage(bulletDamage);
            }
            else if (layerName == "Destroyable")
            {
                nearestObject.transform.GetComponent<Killable>().TakeDamage(bulletDamage);
            }

            // Enemy, armour and hostage layers get the generic bullet hole, and world layers pick
            // grass, bamboo or cement by tag; any other layer or tag spawns no effect. Every
            // effect is placed at lastBulletPoint, not at the collider.
            switch (layerName)
            {
                case "Kevlar":
                case "Helmet":
                case "Shield":
                case "SpecialEnemyHead":
                case "SpecialEnemyBody":
                case "EnemyHead":
                case "EnemyBody":
                case "Hostage":
                    {
                        MessageDispatcher.SendMessageData("SpawnBulletHole", lastBulletPoint);
                    }
                    break;
                case "Environment":
                case "SectorColliders":
                case "Destroyable":
                    {
                        switch (nearestObject.gameObject.tag)
                        {
                            case "Grass":
                                {
                                    MessageDispatcher.SendMessageData("SpawnGrassBulletHole", lastBulletPoint);
                                }
                                break;

                            case "Bamboo":
                                {
                                    MessageDispatcher.SendMessageData("SpawnBambooBulletHole", lastBulletPoint);
                                }
                                break;

                            case "Cement":
                                {
                                    MessageDispatcher.SendMessageData("SpawnCementBulletHole", lastBulletPoint);
                                }
                                break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Moves min toward max by at most 0.3 and stores the result in animStateID before the
        /// first yield, so the change lands during StartCoroutine; for example, min 0.5 and max 0
        /// give 0.2. The delay only keeps the coroutine running afterwards.
        /// </summary>
        private IEnumerator ChangeAnim(float delay, float min, float max)
        {
            animStateID = Mathf.MoveTowards(min, max, 0.3f);

            yield return new WaitForSeconds(delay);
        }

        /// <summary>
        /// Fire-rate timer callback, and the only place where isShooting returns to false.
        /// </summary>
        public void WaitFireRate()
        {
            isShooting = false;
        }

        public void ClearMultiTap()
        {
            TimersManager.ClearTimer(MultiTapRelease);
        }

        /// <summary>
        /// Sets the flag and the blackboard value to true and arms the 0.2 timer that resets them
        /// through MultiTapRelease.
        /// </summary>
        public void MultiTapCounter()
        {
            TimersManager.SetTimer(this, 0.2f, MultiTapRelease);
            isMultiTapping = true;
            playerBlackboard["isMultiTap"] = isMultiTapping;
        }

        /// <summary>
        /// Clears any timer registered for itself, then sets the flag and the blackboard value back
        /// to false.
        /// </summary>
        public void MultiTapRelease()
        {
            TimersManager.ClearTimer(MultiTapRelease);
            isMultiTapping = false;
            playerBlackboard["isMultiTap"] = isMultiTapping;
        }

        /// <summary>
        /// Stores the impact point for the next BulletArrived; msg.Data must be a boxed Vector3, or
        /// the cast throws.
        /// </summary>
        public void GetBulletTransform(IMessage msg)
        {
            lastBulletPoint = (Vector3)msg.Data;
        }

        /// <summary>
        /// Treats a deflection reported by message like tapping a destructive bullet: it aims at
        /// the point, requests an explosion and raises OnRedBulletDeflect and OnTap. It removes
        /// nothing from the pool and ignores both isTouchEnabled and isShooting.
        /// </summary>
        public void OnBulletDeflected(IMessage msg)
        {
            var deflectPoint = (Vector3)msg.Data;

            // This class only ever sets isProjectileHit to true, here and in both touch handlers.
            playerBlackboard["isProjectileHit"] = true;

            aimTarget.position = deflectPoint;

            MessageDispatcher.SendMessageData("SpawnProjectileExplosion",
                deflectPoint);

            OnRedBulletDeflect.Invoke();

            MessageDispatcher.SendMessage("OnTap", 0.0f);
            OnTap.Invoke();
            isTapReleased = false;
            playerBlackboard["isRelease"] = isTapReleased; //action state
        }

        /// <summary>
        /// Static accessor, so callers need no PlayerController instance to read the shared flag.
        /// </summary>
        public static bool GetShootingEnable()
        {
            return isShootingEnabled;
        }
    }
}
