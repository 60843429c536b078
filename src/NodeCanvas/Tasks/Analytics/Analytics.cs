/*
 * NodeCanvas action tasks that let a graph send gameplay analytics through a FirebaseEventLogger
 * and drive a GameplayTimer, both taken from blackboard parameters. Each task makes its single
 * call in OnExecute and then calls EndAction, so it finishes in the same frame. The timer tasks
 * and the logging tasks share the GameplayTimer's gameLength. StartGameplayTimer must run first so
 * that gameLength counts. The end and failure logging must run before StopGameplayTimer, because
 * stopping resets gameLength to 0.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Analytics {

    [Category("AP2/Analytics")]
    public class LogMissionPlayed : ActionTask {

        [RequiredField]
        public BBParameter<Probinsyano2.FirebaseEventLogger> eventLogger;

        protected override void OnExecute() {
            eventLogger.value.LogMissionPlayed(MadLevelManager.MadLevel.currentLevelName);

            EndAction();
        }
    }

    [Category("AP2/Analytics")]
    public class LogAnalyticsEndEvents : ActionTask {

        [RequiredField]
        public BBParameter<Probinsyano2.FirebaseEventLogger> eventLogger;
        [RequiredField]
        public BBParameter<Probinsyano2.GameplayTimer> gameplayTimer;

        protected override void OnExecute() {
            eventLogger.value.LogGameplayTime(gameplayTimer.value.gameLength);
            // Hostages, score and coins are read by name from the CoreGameKit world variables as
            // they stand at the moment this task runs.
            eventLogger.value.LogRescuedHostages(DarkTonic.CoreGameKit.WorldVariableTracker.GetWorldVariable("RescuedHostages").CurrentIntValue);
            eventLogger.value.LogScore(DarkTonic.CoreGameKit.WorldVariableTracker.GetWorldVariable("CurrentScore").CurrentIntValue);
            eventLogger.value.LogCoinsCollected(DarkTonic.CoreGameKit.WorldVariableTracker.GetWorldVariable("CoinsCollected").CurrentIntValue);

            EndAction();
        }
    }

    [Category("AP2/Analytics")]
    public class LogMissionFailed : ActionTask {

        [RequiredField]
        public BBParameter<Probinsyano2.FirebaseEventLogger> eventLogger;
        [RequiredField]
        public BBParameter<Probinsyano2.GameplayTimer> gameplayTimer;

        protected override void OnExecute() {
            eventLogger.value.LogMissionFailed(MadLevelManager.MadLevel.currentLevelName, gameplayTimer.value.gameLength);

            EndAction();
        }
    }

    [Category("AP2/Analytics")]
    public class StartGameplayTimer : ActionTask {

        [RequiredField]
        public BBParameter<Probinsyano2.GameplayTimer> timer;

        protected override void OnExecute() {
            timer.value.StartTimer();

            EndAction();
        }
    }

    [Category("AP2/Analytics")]
    public class StopGameplayTimer : ActionTask {

        [RequiredField]
        public BBParameter<Probinsyano2.GameplayTimer> timer;

        protected override void OnExecute() {
            // StopTimer also zeroes gameLength, so any task that logs it has to come before this
            // one.
            timer.value.StopTimer();

            EndAction();
        }
    }
}
