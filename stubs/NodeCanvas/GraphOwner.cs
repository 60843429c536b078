// Replacement for NodeCanvas (NodeCanvas.Framework, NodeCanvas.StateMachines): GraphOwner, FSMOwner, FSM and Node - plain, the graphs are content: the owners keep the graph started and the events sent.
using System.Collections.Generic;
using UnityEngine;

namespace NodeCanvas.Framework
{
    /// <summary>The component that runs a graph on its GameObject; here it keeps the events sent to it.</summary>
    public abstract class GraphOwner : MonoBehaviour
    {
        /// <summary>The events sent so far, in order (whether or not a graph runs).</summary>
        public readonly List<string> eventsSent = new List<string>();

        public void SendEvent(string eventName) { eventsSent.Add(eventName); }
    }

    /// <summary>A node of a graph; graphs are content and are not rebuilt, so only the type is here.</summary>
    public abstract class Node { }
}

namespace NodeCanvas.StateMachines
{
    /// <summary>A state machine graph asset; its states and transitions are content, not rebuilt here.</summary>
    public class FSM : ScriptableObject { }

    public class FSMOwner : NodeCanvas.Framework.GraphOwner
    {
        /// <summary>The state machine the owner runs (assigned as content, or by StartBehaviour).</summary>
        public FSM behaviour;

        /// <summary>True once StartBehaviour was called.</summary>
        public bool isRunning { get; private set; }

        public void StartBehaviour() { isRunning = true; }

        public void StartBehaviour(FSM newGraph)
        {
            behaviour = newGraph;
            isRunning = true;
        }
    }
}
