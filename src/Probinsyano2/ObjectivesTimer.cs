using System;
using TMPro;
using UnityEngine;

namespace Probinsyano2
{
    /// <summary>
    /// The cooldown of an objective slot. The end time is saved in PlayerPrefs under
    /// "objectiveTimestamp" plus the slot index, as ObjectivesTimeChecker reads it, so a cooldown
    /// saved before the game closed keeps running. The time left is shown each frame; when it runs
    /// out the saved time is cleared, the timer hides and OnTimerFinished gets the slot index.
    /// </summary>
    public class ObjectivesTimer : MonoBehaviour
    {
        [SerializeField] TextMeshProUGUI timerText;
        [SerializeField] UnityEvents.I OnTimerFinished;

        private string prefsKey;
        private int index;
        private DateTime endTime;
        private bool isRunning;

        public void StartTimer(int index, float hours)
        {
            this.index = index;
            prefsKey = "objectiveTimestamp" + index;
            if (!PlayerPrefs.HasKey(prefsKey))
                PlayerPrefs.SetString(prefsKey, UnbiasedTime.Instance.Now().AddHours(hours).ToBinary().ToString());
            endTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(prefsKey)));
            isRunning = true;
            gameObject.SetActive(true);
        }

        void Update()
        {
            if (!isRunning)
                return;

            TimeSpan left = endTime - UnbiasedTime.Instance.Now();
            if (left > TimeSpan.Zero)
            {
                timerText.text = string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
                return;
            }

            isRunning = false;
            PlayerPrefs.DeleteKey(prefsKey);
            gameObject.SetActive(false);
            OnTimerFinished.Invoke(index);
        }
    }
}
