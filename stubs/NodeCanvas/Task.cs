// Replacement for NodeCanvas (NodeCanvas.Framework): Task, the base of action and condition tasks - the agent, the blackboard, coroutines and the binding of BBParameter fields.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace NodeCanvas.Framework
{
    /// <summary>What ExecuteAction answers and what an action's status holds: Resting before its first run.</summary>
    public enum Status { Failure = 0, Success = 1, Running = 2, Resting = 3 }

    /// <summary>
    /// A task runs on an agent with a blackboard, as its graph gives them. The agent of a task without a
    /// type argument is the agent's Transform (or none); with one it is the component of that type on the
    /// agent's GameObject. Binding also points every BBParameter field at the blackboard, and a null
    /// BBParameter field gets a new one (as the graph's deserializer leaves none null).
    /// </summary>
    public abstract class Task
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        Component boundAgent;
        IBlackboard boundBlackboard;
        MonoBehaviour routineOwner;

        protected Task() { BindParameters(null); }

        /// <summary>The component type the task needs on its agent; null for the agent's Transform.</summary>
        internal virtual Type agentType { get { return null; } }

        /// <summary>The agent, resolved as the task's type asks; null when the graph has no agent.</summary>
        protected Component agent { get { return boundAgent; } }

        /// <summary>The blackboard the task runs with.</summary>
        protected IBlackboard blackboard { get { return boundBlackboard; } }

        /// <summary>The graph owner's blackboard: here the same blackboard the task runs with.</summary>
        protected IBlackboard ownerBlackboard { get { return boundBlackboard; } }

        /// <summary>The line the graph editor shows for the task; the type's name unless the task says more.</summary>
        protected virtual string info { get { return GetType().Name; } }

        /// <summary>Runs the routine on the agent's MonoBehaviour: its GraphOwner, else the agent or another script on its GameObject, else the blackboard component.</summary>
        protected Coroutine StartCoroutine(IEnumerator routine)
        {
            MonoBehaviour owner = null;
            if (!ReferenceEquals(boundAgent, null))
                owner = boundAgent.GetComponent<GraphOwner>() ?? boundAgent as MonoBehaviour ?? boundAgent.GetComponent<MonoBehaviour>();
            if (ReferenceEquals(owner, null)) owner = boundBlackboard as MonoBehaviour;
            if (ReferenceEquals(owner, null))
                throw new InvalidOperationException(GetType().Name + " starts a coroutine but its agent has no MonoBehaviour to run it on.");
            return (routineOwner = owner).StartCoroutine(routine);
        }

        /// <summary>Stops a routine this task started.</summary>
        protected void StopCoroutine(Coroutine routine) { if (routineOwner != null) routineOwner.StopCoroutine(routine); }

        /// <summary>Resolves the agent and binds the BBParameter fields; false (with an error logged) when the agent lacks the component the task needs.</summary>
        internal bool Bind(Component agentGiven, IBlackboard blackboardGiven)
        {
            Component resolved = agentGiven;
            if (!ReferenceEquals(agentGiven, null))
                resolved = agentType == null ? agentGiven.transform
                    : agentType.IsInstanceOfType(agentGiven) ? agentGiven : agentGiven.GetComponent(agentType);
            if (agentType != null && ReferenceEquals(resolved, null))
            {
                Debug.LogError(GetType().Name + " needs an agent with a " + agentType.Name + ".");
                return false;
            }
            boundAgent = resolved;
            boundBlackboard = blackboardGiven;
            BindParameters(blackboardGiven);
            return true;
        }

        void BindParameters(IBlackboard bb)
        {
            for (Type t = GetType(); t != null && t != typeof(Task); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || !f.FieldType.IsGenericType || f.FieldType.GetGenericTypeDefinition() != typeof(BBParameter<>)) continue;
                    var parameter = (IBindable)f.GetValue(this);
                    if (parameter == null) f.SetValue(this, parameter = (IBindable)Activator.CreateInstance(f.FieldType));
                    parameter.Bind(bb);
                }
        }
    }
}
