/*
 * Drives the enemy and player NodeCanvas action tasks on a bare agent: each is run with
 * ExecuteAction, the engine is advanced with EngineHost.Run or Step, and then its status and what
 * it changed are checked. The checks cover IK weights, transforms, the Rigidbody, pooled spawns
 * and dispatched messages. Enemy tasks take a Blackboard on an object carrying an Animator, AimIK
 * and Rigidbody, and read their parts from it. Player tweens and the grenade throw get null
 * agents. Their work goes on after they report Success.
 */
using System.Collections.Generic;
using DarkTonic.CoreGameKit;
using GarleLin;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Enemy;
using NodeCanvas.Tasks.Player;
using Probinsyano2;
using RootMotion.FinalIK;
using TMPro;
using UnityEngine;
using Xunit;
using static Game.Tests.CombatScene;

namespace Game.Tests;

/// <summary>Small enemy and player graph tasks, run on their agents.</summary>
public class SmallTaskTests : EngineTest
{
    /// <summary>
    /// Steps one frame at a time while the task is still Running, capped at 600 steps so a task
    /// that never ends cannot hang the test; the caller's later asserts catch that case.
    /// </summary>
    static void Finish(ActionTask t) { for (int i = 0; i < 600 && t.status == Status.Running; i++) EngineHost.Step(); }

    /// <summary>
    /// Every enemy task here looks up its Animator, AimIK or Rigidbody on the agent, so all three
    /// are attached before the Blackboard that is passed as agent and blackboard.
    /// </summary>
    static Blackboard Enemy() => new GameObject("Enemy", typeof(Animator), typeof(AimIK), typeof(Rigidbody)).AddComponent<Blackboard>();

    /// <summary>
    /// True only for a pure yaw rotation within 0.01 degrees, so any leftover pitch or roll fails
    /// it as well.
    /// </summary>
    static bool Faces(Transform t, float yaw) => Quaternion.Angle(t.rotation, Quaternion.Euler(0f, yaw, 0f)) < 0.01f;

    [Fact]
    public void EnemyAimsPausesForItsPauseTimeThenBreaksAim()
    {
        var bb = Enemy();
        var ik = bb.GetComponent<AimIK>().solver;
        ik.IKPositionWeight = 0f;
        var begin = new BeginAim { lerpDuration = 0.5f };
        begin.ExecuteAction(bb, bb);
        // Halfway through the 0.5 s lerp, so the weight should sit near 0.5; the wide 0.3 to 0.7
        // band allows for frame timing.
        EngineHost.Run(0.25f);
        Assert.InRange(ik.IKPositionWeight, 0.3f, 0.7f);
        Finish(begin);
        Assert.Equal((Status.Success, 1f), (begin.status, ik.IKPositionWeight));
        // Fill sets pauseTime to 0.5 on the shoot behaviour, so the pause should still be Running
        // at 0.4 s and have succeeded by 0.55 s.
        var pause = new Pause { shootBehaviour = Fill(ScriptableObject.CreateInstance<EnemyShootBehaviour>(), ("pauseTime", 0.5f)) };
        pause.ExecuteAction(bb, bb);
        EngineHost.Run(0.4f);
        Assert.Equal(Status.Running, pause.status);
        EngineHost.Run(0.15f);
        Assert.Equal(Status.Success, pause.status);
        // Ended at once, it fades out after.
        Assert.Equal(Status.Success, new BreakAim { lerpDuration = 0.5f, endActionImmediate = true }.ExecuteAction(bb, bb));
        EngineHost.Run(0.25f);
        Assert.InRange(ik.IKPositionWeight, 0.3f, 0.7f);
        EngineHost.Run(0.35f);
        Assert.Equal(0f, ik.IKPositionWeight);
        // A fade stopped midway stops changing the weight.
        foreach (ActionTask fade in new ActionTask[] { new BeginAim { lerpDuration = 0.5f }, new BreakAim { lerpDuration = 0.5f } })
        {
            // On the second pass BreakAim starts from whatever weight the stopped BeginAim left,
            // so both directions are checked from a mid-fade value.
            fade.ExecuteAction(bb, bb);
            EngineHost.Run(0.25f);
            fade.Stop();
            float weight = ik.IKPositionWeight;
            EngineHost.Run(0.1f);
            Assert.Equal(weight, ik.IKPositionWeight);
        }
    }

    [Fact]
    public void EnemyStrafesToPointTurnsToCameraThenFallsWithItsVelocity()
    {
        var cam = Make<Camera>();
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0f, 5f, -10f);
        var bb = Enemy();
        bb["Velocity"] = Vector3.zero;
        var poi = Make<PointOfInterest>();
        poi.transform.position = new Vector3(10f, 0f, 0f);
        // poiIndex 1 picks the second point at (10, 0, 0); the first one, at the origin, is only
        // there so that index 0 would be wrong.
        var strafe = new StrafeTo { maxSpeed = 20f, angularSpeed = 360f, smoothTimeFactor = 0.05f, poiIndex = 1,
            pointsOfInterest = new List<PointOfInterest> { Make<PointOfInterest>(), poi } };
        strafe.ExecuteAction(bb, bb);
        EngineHost.Run(0.3f);
        // The speed it publishes: the Animator's Speed and the blackboard's Velocity.
        Assert.True(bb.GetComponent<Animator>().GetFloat("Speed") > 1f && ((Vector3)bb["Velocity"]).x > 1f);
        Finish(strafe);
        // Moving along +x leaves the enemy at a yaw of 90 degrees.
        Assert.True(Vector3.Distance(bb.transform.position, poi.Position) < 0.01f && Faces(bb.transform, 90f));
        // The camera lies back-left of (10, 0, 0): a yaw of -135, flattened.
        var align = new AlignToCamera { speed = 10f, minDelta = 1f };
        align.ExecuteAction(bb, bb);
        Finish(align);
        Assert.True(Faces(bb.transform, -135f));
        var rb = bb.GetComponent<Rigidbody>();
        rb.isKinematic = true;
        bb["Velocity"] = new Vector3(0f, 0f, 3f);
        // With no delay the task copies the blackboard's Velocity (0, 0, 3) into the Rigidbody and
        // clears isKinematic in the same call.
        Assert.Equal(Status.Success, new EnableRigidbody().ExecuteAction(bb, bb));
        Assert.True(rb.velocity == new Vector3(0f, 0f, 3f) && !rb.isKinematic);
        rb.isKinematic = true;
        var delayed = new EnableRigidbody { delay = 0.5f };
        // With a 0.5 s delay it reports Running and stays kinematic at 0.3 s; by 0.6 s it has
        // succeeded and released the body.
        Assert.Equal(Status.Running, delayed.ExecuteAction(bb, bb));
        EngineHost.Run(0.3f);
        Assert.True(rb.isKinematic);
        EngineHost.Run(0.3f);
        Assert.True(delayed.status == Status.Success && !rb.isKinematic);
    }

    [Fact]
    public void EnemySpawnsPrefabsAfterDelayAndDispatchesBufferedDamage()
    {
        var pool = Make<PoolBoss>();
        var bb = Enemy();
        var muzzle = new GameObject("Muzzle").transform;
        muzzle.position = new Vector3(1f, 2f, 3f);
        bb["Muzzle"] = muzzle;
        // Without parentTo the spawn goes under the PoolBoss.
        var flash = new SpawnPrefab { delay = 0.5f, prefab = Prefab("Flash").transform, spawnTransform = new BBParameter<Transform> { name = "Muzzle" } };
        flash.ExecuteAction(bb, bb);
        new SpawnPrefab { delay = 0f, prefab = Prefab("Shell").transform, spawnTransform = muzzle, parentTo = muzzle }.ExecuteAction(bb, bb);
        EngineHost.Run(0.4f);
        // At 0.4 s only the undelayed shell exists, parented to the muzzle; the pool has no
        // children yet because the flash's 0.5 s delay has not run out.
        Assert.Equal((0, "Shell"), (pool.transform.childCount, muzzle.GetChild(0).name));
        EngineHost.Run(0.2f);
        Assert.True(flash.status == Status.Success && pool.transform.GetChild(0).position == muzzle.position);
        var buffer = bb.gameObject.AddComponent<DamageBuffer>();
        var dispatcher = Fill(bb.gameObject.AddComponent<DamageDataDispatcher>(), ("damageBuffer", buffer));
        var hits = Listen("EnemyHit");
        // The 7 damage is buffered first; only the DispatchDamageData task turns it into exactly
        // one EnemyHit event carrying a DamageData of value 7.
        buffer.DealDamage(7, bb.transform);
        new DispatchDamageData { eventName = "EnemyHit", damageDataDispatcher = dispatcher }.ExecuteAction(bb, bb);
        Assert.Equal(7, Assert.IsType<DamageData>(Assert.Single(hits)).value);
    }

    [Fact]
    public void PlayerTasksStartTweensAndGrenadeThrowThenEndAtOnce()
    {
        var rail = new GameObject("Rail").transform;
        rail.position = new Vector3(0f, 0f, 10f);
        var cam = new GameObject("Cam").transform;
        cam.SetParent(rail, false);
        var move = new SetPosition { objectToTransform = cam, positionValue = new Vector3(2f, 0f, 0f), duration = 1f };
        var turn = new SetRotation { objectToRotate = cam, rotationValue = new Vector3(0f, 90f, 0f), duration = 1f };
        // Both tween tasks succeed at once with no agent, while the one-second tweens keep
        // running.
        Assert.Equal((Status.Success, Status.Success), (move.ExecuteAction(null, null), turn.ExecuteAction(null, null)));
        EngineHost.Run(0.5f);
        Assert.InRange(cam.localPosition.x, 0.5f, 1.5f);
        EngineHost.Run(0.6f);
        // The move is local to the rail.
        Assert.True(cam.position == new Vector3(2f, 0f, 10f) && Faces(cam, 90f));
        Transform hand = new GameObject("Hand").transform, land = new GameObject("Land").transform;
        land.position = new Vector3(4f, 0f, 2f);
        // Load fills the GrenadeThrow's fields: a two-point arc ending at land, a throw parent
        // (the rail) and an original parent (the hand).
        var grenade = Load<GrenadeThrow>("Grenade", ("grenadeTrail", Make<TrailRenderer>()), ("grenadeWayPoint", new[] { new GameObject("Arc").transform, land }),
            ("wayPoints", new Vector3[2]), ("startPosition", hand), ("ThrowParent", rail), ("OriginalParent", hand));
        var blasts = Listen("SpawnGrenadeExplosion");
        Assert.Equal(Status.Success, new ThrowGrenadeTask { grenade = grenade }.ExecuteAction(null, null));
        Assert.Same(rail, grenade.transform.parent);
        // Within 0.8 s the flight ends: one SpawnGrenadeExplosion message with the landing point
        // is sent, and the grenade is returned to its original parent.
        EngineHost.Run(0.8f);
        Assert.Equal(new object[] { land.position }, blasts);
        Assert.Same(hand, grenade.transform.parent);
    }

    [Fact]
    public void ToggleTextColorShowsOnOrOffColor()
    {
        var text = Make<TextMeshProUGUI>();
        var toggle = Fill(Make<ToggleTextColor>(), ("textMesh", text), ("onColor", Color.red), ("offColor", Color.gray));
        toggle.Toggle(true);
        Assert.Equal(Color.red, text.color);
        toggle.Toggle(false);
        Assert.Equal(Color.gray, text.color);
    }
}
