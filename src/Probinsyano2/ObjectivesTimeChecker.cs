/*
 * Reports whether the timestamp saved for an objective index has been reached, using
 * UnbiasedTime's clock, and deletes that saved key once it has.
 */
using System;
using UnityEngine;

namespace Probinsyano2
{
    public class ObjectivesTimeChecker : MonoBehaviour
    {
        private string prefsKey;

        private DateTime timestamp;

        private void Start()
        {

        }

        public bool IsObjectiveTimerFinished(int objectiveIndex)
        {
            prefsKey = "objectiveTimestamp" + objectiveIndex;
            timestamp = GetSavedTimestamp(UnbiasedTime.Instance.Now().AddSeconds(0));
            bool isTimerFinished = false;

            // Example: 90 seconds left gives Minutes 1, so the result is false; 0.4 seconds left
            // gives all four parts 0, so the result is true.
            TimeSpan diff = timestamp - UnbiasedTime.Instance.Now();

            // The days, hours, minutes and seconds parts of the remaining time decide the result.
            if (diff.Days <= 0 && diff.Hours <= 0 && diff.Minutes <= 0 && diff.Seconds <= 0)
            {
                PlayerPrefs.DeleteKey(prefsKey);
                isTimerFinished = true;
            }

            return isTimerFinished;
        }

        private DateTime GetSavedTimestamp(DateTime defaultValue)
        {
            // The key holds a long for DateTime.FromBinary. When the key is absent the read gives
            // "0", so the current time comes back and the timer counts as finished.
            long binaryTimestamp = Convert.ToInt64(PlayerPrefs.GetString(prefsKey, "0"));
            if (binaryTimestamp == 0)
            {
                return defaultValue;
            }
            else
            {
                return DateTime.FromBinary(binaryTimestamp);
            }
        }
    }
}
