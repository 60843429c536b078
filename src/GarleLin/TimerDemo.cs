/*
 * Counts up to targetTime seconds using two timers set in Start. A one-second loop advances
 * currentTime and reports progress as a fraction. A one-shot timer at targetTime clears the loop
 * and raises OnTimeout. Pause and UnPause switch both timers together so they stay in step.
 */
using UnityEngine;
using UnityEngine.Events;
using Timers;

namespace GarleLin {
	public class TimerDemo : MonoBehaviour {
		public PercentChangedEvent OnPercentChanged;
		public UnityEvent OnTimeout;

		[UnityEngine.SerializeField] int targetTime;
		private int currentTime;

		// Use this for initialization
		void Start () {
			currentTime = 0;
			TimersManager.SetLoopableTimer(this, 1.0f, OnSecondUpdate);
			TimersManager.SetTimer(this, targetTime, OnEndTime);
		}
		
		// Update is called once per frame
		void Update () {
	
		}

		void OnSecondUpdate() {
			currentTime++;
			if (OnPercentChanged != null) {
				// With targetTime 10, the third tick reports 3 / 10 = 0.3. If targetTime is 0, the
				// float division gives positive infinity.
				OnPercentChanged.Invoke((float)currentTime / targetTime);
			}
		}
		
		void OnEndTime() {
			// The loop timer is cleared before the timeout listeners run.
			TimersManager.ClearTimer(OnSecondUpdate);
			if (OnTimeout != null) {
				OnTimeout.Invoke();
			}
		}

		public void Pause() {
			TimersManager.SetPaused(OnEndTime, true);
			TimersManager.SetPaused(OnSecondUpdate, true);
		}

		public void UnPause() {
			TimersManager.SetPaused(OnEndTime, false);
			TimersManager.SetPaused(OnSecondUpdate, false);
		}

		[System.Serializable]
		public class PercentChangedEvent : UnityEvent<float> {}
	}
}
