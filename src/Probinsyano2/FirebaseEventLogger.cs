/*
 * Turns game events into Firebase analytics events with fixed names. Events without detail pass
 * null parameters, and the others build a dictionary of named values. Some mission-related events
 * read the current level name from MadLevel themselves instead of taking it as an argument.
 * GameplayTimer, in the same file, supplies the whole-second gameLength that the gameplay time and
 * mission failed events report.
 */
using SA.AndroidNative.Firebase;
using System.Collections.Generic;
using UnityEngine;
using Timers;

namespace Probinsyano2 {
    public class FirebaseEventLogger : MonoBehaviour {
        void Start() { }

        #region Simple Events
        public void LogMysteryBox() {
            Analytics.LogEvent("Mystery Box", null);
        }

        public void LogShop() {
            Analytics.LogEvent("Shop", null);
        }
        #endregion

        #region Parameterized Events
        public void LogRescuedHostages(int value) {
            // Rescued hostages, score and coins all use the key Value, while gameplay time uses
            // Seconds.
            Dictionary<string, object> parameters = new Dictionary<string, object> {
                {"Value",  value }
            };

            Analytics.LogEvent("Rescued Hostages", parameters);
        }

        public void LogScore(int value) {
            Dictionary<string, object> parameters = new Dictionary<string, object> {
                {"Value",  value }
            };

            Analytics.LogEvent("Score", parameters);
        }

        public void LogGameplayTime(int value) {
            Dictionary<string, object> parameters = new Dictionary<string, object> {
                {"Seconds",  value }
            };

            Analytics.LogEvent("Gameplay Time", parameters);
        }

        public void LogMissionFailed(string mission, int gameLength) {
            Dictionary<string, object> parameters = new Dictionary<string, object> {
                { "Mission", mission },
                { "Game Length", gameLength }
            };

            Analytics.LogEvent("Mission Failed", parameters);
        }

        public void LogMissionPlayed(string mission) {
            Dictionary<string, object> parameters = new Dictionary<string, object> {
                { "Mission", mission }
            };

            Analytics.LogEvent("Mission Played", parameters);
        }

        public void LogMissionReplayed() {
            // Unlike LogMissionPlayed, the mission here is the current level name read at call
            // time.
            Dictionary<string, object> parameters = new Dictionary<string, object> {
                { "Mission", MadLevelManager.MadLevel.currentLevelName }
            };

            Analytics.LogEvent("Mission Replayed", parameters);
        }

        public void LogCoinsCollected(int value) {
            Dictionary<string, object> parameters = new Dictionary<string, object> {
                {"Value",  value }
            };

            Analytics.LogEvent("Coins Collected", parameters);
        }

        public void LogPowerupUsed(string powerup) {
            // Powerup events also record the current level as the mission.
            Dictionary<string, object> parameters = new Dictionary<string, object> {
                {"Powerup", powerup },
                {"Mission", MadLevelManager.MadLevel.currentLevelName}
            };

            Analytics.LogEvent("Powerup Used", parameters);
        }
        #endregion


        #region Crate Events
        public void LogNormalCratePurchase() {
            Analytics.LogEvent("Normal Crate Purchase", null);
        }

        public void LogRareCratePurchase() {
            Analytics.LogEvent("Rare Crate Purchase", null);
        }

        public void LogLegendaryCratePurchase() {
            Analytics.LogEvent("Legendary Crate Purchase", null);
        }
        #endregion


        #region Prize Events
        public void LogRealWorldPrize() {
            Analytics.LogEvent("Real World Prize", null);
        }

        public void LogInGamePrize() {
            Analytics.LogEvent("In-Game Prize", null);
        }
        #endregion
    }
}

namespace Probinsyano2 {

    /// <summary>
    /// Counts whole seconds of gameplay in gameLength through a one-second looping timer. A partial
    /// second is not counted, so reading it 2.5 seconds after StartTimer gives 2.
    /// </summary>
    public class GameplayTimer : MonoBehaviour {

        public int gameLength;

        void Start() {
            gameLength = 0;
        }

        public void StartTimer() {
            TimersManager.SetLoopableTimer(this, 1f, UpdateTime);
        }

        public void StopTimer() {
            // Clearing the timer and zeroing gameLength happen together, so the count must be read
            // before this call.
            TimersManager.ClearTimer(UpdateTime);
            gameLength = 0;
        }

        void UpdateTime() {
            gameLength++;
        }
    }
}
