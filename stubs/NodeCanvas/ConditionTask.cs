// Replacement for NodeCanvas (NodeCanvas.Framework): ConditionTask - OnEnable/OnDisable around its checks, OnCheck, and YieldReturn for event-driven conditions.
using UnityEngine;

namespace NodeCanvas.Framework
{
    /// <summary>
    /// A condition, checked as its graph would: the first check (or Enable) binds the agent and blackboard
    /// and calls OnEnable; each CheckCondition answers OnCheck, unless YieldReturn gave a value since the
    /// last check - that value is the answer of the next check only. Disable calls OnDisable.
    /// </summary>
    public abstract class ConditionTask : Task
    {
        bool enabled;
        bool? yielded;

        /// <summary>Host side: binds the condition and calls OnEnable, as its graph does when the condition becomes active; nothing when already enabled.</summary>
        public void Enable(Component agent, IBlackboard blackboard)
        {
            if (enabled || !Bind(agent, blackboard)) return;
            enabled = true;
            OnEnable();
        }

        /// <summary>Host side: calls OnDisable when the condition is enabled; the next check enables it again.</summary>
        public void Disable()
        {
            if (!enabled) return;
            enabled = false;
            yielded = null;
            OnDisable();
        }

        /// <summary>Host side: checks the condition on the agent with the blackboard, enabling it first if needed.</summary>
        public bool CheckCondition(Component agent, IBlackboard blackboard)
        {
            if (!Bind(agent, blackboard)) return false;
            if (!enabled) { enabled = true; OnEnable(); }
            if (yielded.HasValue)
            {
                bool value = yielded.Value;
                yielded = null;
                return value;
            }
            return OnCheck();
        }

        /// <summary>The answer of the next check, whatever OnCheck would say.</summary>
        protected void YieldReturn(bool value) { yielded = value; }

        protected virtual bool OnCheck() { return true; }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
    }
}
