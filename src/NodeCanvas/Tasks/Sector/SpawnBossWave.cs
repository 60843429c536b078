/*
 * Spawns one configured boss once its delay has passed, then wires the boss's death events into
 * state machines. OnUpdate polls the task's elapsed time each tick. When the time reaches the boss
 * delay, it starts the spawn coroutine and ends the task at once, without waiting for the spawn to
 * finish. BindKillEvent, an override of the base class hook, makes health depletion drive the
 * boss's own FSM and the graph agent. The boss's despawn sets the bossKilled blackboard flag.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using com.ootii.Messages;
using UnityEngine;
using PathologicalGames;
using NodeCanvas.StateMachines;
using Probinsyano2;

namespace NodeCanvas.Tasks.Sector
{
    [Category("AP2/Sectors")]
    public class SpawnBossWave : SpawnWaveBase
    {
        public DistinctBoss distinctBoss;
        public BBParameter<bool> bossKilled;

        protected override void OnUpdate()
        {
            if (elapsedTime < distinctBoss.delay)
            {
                return;
            }

            SpawnBoss();
            EndAction();
        }

        void SpawnBoss()
        {
            StartCoroutine(SpawnDistinctEnemy(distinctBoss));
        }

        protected override void BindKillEvent(string onKilledEvent, KillableListenerCustom killableListener)
        {
            string onHealthDepletedEvent = string.Empty;

            // An onHealthDepleted value other than these two leaves the event name empty, and that
            // empty name is still sent to the boss FSM.
            switch (distinctBoss.onHealthDepleted)
            {
                case DistinctBoss.BossDeath.DEFEAT:
                    onHealthDepletedEvent = "Defeat";
                    break;

                case DistinctBoss.BossDeath.DEATH:
                    onHealthDepletedEvent = "Death";
                    break;
            }

            killableListener.OnHealthDepleted.AddListener(() =>
            {
                killableListener.GetComponent<FSMOwner>().SendEvent(onHealthDepletedEvent);
            });

            killableListener.OnDespawning.AddListener(() =>
            {               
                bossKilled.value = true;
                Debug.Log("BOSS DESPAWNED");
            });

            // When onKilledEvent is null, only the boss's own FSM reacts to health depletion, and
            // the agent gets no event.
            if (distinctBoss.onKilledEvent != null)
            {
                killableListener.OnHealthDepleted.AddListener(OnWaveDefeat);
            }
        }

        public void OnWaveDefeat()
        {
            agent.SendEvent(distinctBoss.onKilledEvent);
        }
    }
}
