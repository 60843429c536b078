/*
 * Rewards kills that follow each other within a time limit. While enabled, a loopable timer adds
 * 0.1 to seconds on each tick, giving a coarse clock. Each ENEMY_KILLED message compares the clock
 * with the previous kill time. When the gap is within multiKillStreakData.timeLimit, it fires
 * onMultiKillStreak and adds the bonus to "CurrentComboPoints". Disabling or destroying the object
 * unhooks the listener, clears the timer and resets the clock and last-kill time.
 */
using UnityEngine;
using UnityEngine.Events;
using com.ootii.Messages;
using DarkTonic.CoreGameKit;
using Timers;

namespace Probinsyano2
{
    public class MultiKillStreakTimer : MonoBehaviour
    {
        [SerializeField]
        MultiKillStreakData multiKillStreakData;

        [SerializeField]
        UnityEvent onMultiKillStreak;

        /// <summary>
        /// Clock that advances in steps of 0.1 through UpdateTimer, and counts only while the
        /// component is enabled.
        /// </summary>
        private float seconds;
        private float previousTimeKilled;
        private float currentTimeKilled;
        private bool hasGrenadeExploded;

        // Use this for initialization
        void Start()
        {
            seconds = 0;
            previousTimeKilled = 0;
            currentTimeKilled = 0;
        }

        private void OnEnable()
        {
            MessageDispatcher.AddListener(MessageEvents.ENEMY_KILLED, OnEnemyKilled);
            StartTimer();
        }

        private void OnDisable()
        {
            MessageDispatcher.RemoveListener(MessageEvents.ENEMY_KILLED, OnEnemyKilled);
            StopTimer();
        }

        private void OnDestroy()
        {
            MessageDispatcher.RemoveListener(MessageEvents.ENEMY_KILLED, OnEnemyKilled);
            StopTimer();
        }

        private void OnEnemyKilled(IMessage msg)
        {
            // A previousTimeKilled of 0 means no kill is on record, so a kill only stores its
            // time. A kill made while seconds is still 0 stores 0 and is therefore treated as a
            // first kill again.
            if (previousTimeKilled > 0)
            {
                currentTimeKilled = seconds;
                float deltaTime = currentTimeKilled - previousTimeKilled;
                // The previous time moves forward on every later kill, whether or not it
                // qualified. Example with timeLimit 1: kills at 1.0 and 1.8 give a gap of 0.8 and
                // a bonus, and a third kill at 3.0 gives a gap of 1.2 and no bonus.
                previousTimeKilled = currentTimeKilled;

                if (deltaTime <= multiKillStreakData.timeLimit)           //When consequent kill is satisfied
                {
                    onMultiKillStreak.Invoke();
                    WorldVariableTracker.GetWorldVariable("CurrentComboPoints").CurrentIntValue += multiKillStreakData.bonusComboPoints;
                }
            }
            else
            {
                previousTimeKilled = seconds;
            }
        }

        private void StartTimer()
        {
            TimersManager.SetLoopableTimer(this, 0.1f, UpdateTimer);
        }

        private void StopTimer()
        {
            TimersManager.ClearTimer(UpdateTimer);
            // The elapsed time resets, and so does the last kill, so the next kill is a first one.
            seconds = 0;
            previousTimeKilled = 0;
        }

        private void UpdateTimer()
        {
            seconds += 0.1f;
        }
    }
}
