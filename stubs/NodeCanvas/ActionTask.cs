// Replacement for NodeCanvas (NodeCanvas.Framework): ActionTask and ActionTask<T> - OnExecute, then OnUpdate each frame until EndAction, then OnStop; the host starts them with ExecuteAction.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NodeCanvas.Framework
{
    /// <summary>
    /// An action, run as its graph would: ExecuteAction binds the agent and blackboard and calls
    /// OnExecute; while the action runs, the frame loop calls OnUpdate once each later frame (after
    /// Update), with elapsedTime the scaled seconds since it started. EndAction(success) or Stop() ends
    /// it and calls OnStop. An action whose agent is destroyed is stopped; EngineHost.Reset drops the
    /// running ones without OnStop.
    /// </summary>
    public abstract class ActionTask : Task
    {
        static readonly List<ActionTask> running = new List<ActionTask>();

        double elapsed;
        int startFrame;

        static ActionTask()
        {
            EngineHost.OnFrame(UpdateRunning);
            EngineHost.OnReset(DropRunning);
        }

        /// <summary>Running while the action runs; then Success or Failure as it ended (Failure when stopped); Resting before its first run and after EngineHost.Reset drops it.</summary>
        public Status status { get; private set; } = Status.Resting;

        /// <summary>Scaled seconds since the action started executing; 0 when it is not running.</summary>
        protected float elapsedTime { get { return status == Status.Running ? (float)elapsed : 0f; } }

        /// <summary>Host side: starts the action on the agent with the blackboard (a running action just answers Running). Returns Running, or Success/Failure when it ended at once.</summary>
        public Status ExecuteAction(Component agent, IBlackboard blackboard)
        {
            if (status == Status.Running) return Status.Running;
            if (!Bind(agent, blackboard)) return status = Status.Failure;
            status = Status.Running;
            elapsed = 0;
            startFrame = Time.frameCount;
            running.Add(this);
            OnExecute();
            return status;
        }

        /// <summary>Host side: interrupts the running action, as its graph stopping would; OnStop runs and the status becomes Failure.</summary>
        public void Stop() { End(Status.Failure); }

        protected void EndAction(bool success = true) { End(success ? Status.Success : Status.Failure); }

        protected virtual void OnExecute() { }
        protected virtual void OnUpdate() { }
        protected virtual void OnStop() { }

        void End(Status result)
        {
            if (status != Status.Running) return;
            status = result;
            running.Remove(this);
            OnStop();
        }

        static void DropRunning()
        {
            foreach (ActionTask task in running) task.status = Status.Resting;
            running.Clear();
        }

        static void UpdateRunning()
        {
            foreach (ActionTask task in running.ToArray())
            {
                if (task.status != Status.Running || task.startFrame == Time.frameCount) continue;
                if (!ReferenceEquals(task.agent, null) && !UnityEngine.Object.IsAlive(task.agent)) { task.Stop(); continue; }
                task.elapsed += Time.deltaTime;
                task.OnUpdate();
            }
        }
    }

    /// <summary>An action whose agent is the component of type T on the agent's GameObject; it fails to start without one.</summary>
    public abstract class ActionTask<T> : ActionTask where T : class
    {
        internal override Type agentType { get { return typeof(T); } }

        protected new T agent { get { return base.agent as T; } }
    }
}
