/*
 * Counts whole seconds toward a limit taken from StreakData, and reports a broken streak when the
 * limit is reached. StartTimer and StopTimer are the public controls, and ScoringSystem's restarts
 * are meant to keep the count from ever reaching the limit. A player hit, a killed hostage or the
 * mission's end breaks the streak immediately and stops the count. Stopping also cancels a delayed
 * start that is still pending.
 */
using UnityEngine;
using UnityEngine.Events;
using Timers;
using com.ootii.Messages;

namespace Probinsyano2
{
    public class StreakTimer : MonoBehaviour
    {
        [SerializeField]
        StreakData streakData;

        [SerializeField]
        UnityEvent onStreakBroken;

        private int seconds;
        private int timeLimit;

        // Use this for initialization
        void Start()
        {
            seconds = 0;
            // Copied once at Start, so later changes to the data asset are not seen.
            timeLimit = streakData.timeLimit;
        }

        private void OnEnable()
        {
            MessageDispatcher.AddListener(MessageEvents.PLAYER_HIT, OnPlayerHit);
            MessageDispatcher.AddListener(MessageEvents.HOSTAGE_KILLED, OnHostageKilled);
            MessageDispatcher.AddListener(MessageEvents.MISSION_FINISHED, OnMissionFinished);
        }

        private void OnDisable()
        {
            MessageDispatcher.RemoveListener(MessageEvents.PLAYER_HIT, OnPlayerHit);
            MessageDispatcher.RemoveListener(MessageEvents.HOSTAGE_KILLED, OnHostageKilled);
            MessageDispatcher.RemoveListener(MessageEvents.MISSION_FINISHED, OnMissionFinished);
        }

        private void OnDestroy()
        {
            MessageDispatcher.RemoveListener(MessageEvents.PLAYER_HIT, OnPlayerHit);
            MessageDispatcher.RemoveListener(MessageEvents.HOSTAGE_KILLED, OnHostageKilled);
            MessageDispatcher.RemoveListener(MessageEvents.MISSION_FINISHED, OnMissionFinished);
        }

        private void OnPlayerHit(IMessage msg)
        {
            onStreakBroken.Invoke();
            StopTimer();

        }

        private void OnHostageKilled(IMessage msg)
        {
            onStreakBroken.Invoke();
            StopTimer();
        }

        private void OnMissionFinished(IMessage msg)
        {
            onStreakBroken.Invoke();
            StopTimer();
        }

        /// <summary>
        /// A nonzero delay schedules SetTimer by name. StopTimer can cancel that schedule before it
        /// runs.
        /// </summary>
        public void StartTimer(float delay)
        {
            if (delay == 0)
            {
                SetTimer();
            }
            else
            {
                Invoke("SetTimer", delay);
            }
        }

        private void SetTimer()
        {
            TimersManager.SetTimer(
                this,
                1,          
                (uint)timeLimit,     
                UpdateTimer);
        }

        public void StopTimer()
        {
            TimersManager.ClearTimer(UpdateTimer);
            // Without this, a start still pending from StartTimer's delay would fire after the
            // stop and restart the count.
            CancelInvoke("SetTimer");
            seconds = 0;
        }

        /// <summary>
        /// Each tick adds one. The count breaks the streak when it equals timeLimit, so with
        /// timeLimit 5 the fifth tick does it.
        /// </summary>
        private void UpdateTimer()
        {
            seconds += 1;

            if (seconds == timeLimit)
            {
                // The timer is cleared and the count reset before listeners run, so a listener
                // that restarts the timer is not undone afterwards.
                StopTimer();
                onStreakBroken.Invoke();
            }
        }
    }
}
