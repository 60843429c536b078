// Stand-in for PlayMaker (HutongGames.PlayMaker): plain, the visual-scripting engine is the host's; a state action's Fsm keeps the events sent and whether the action finished.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    /// <summary>An action of a PlayMaker state: the host sets its variables and calls OnEnter and OnExit, as a state would.</summary>
    public abstract class FsmStateAction
    {
        Fsm fsm = new Fsm();

        public Fsm Fsm { get { return fsm; } set { fsm = value; } }
        public bool Finished { get; private set; }

        public virtual void OnEnter() { }
        public virtual void OnExit() { }
        public void Finish() { Finished = true; }
    }

    /// <summary>The state machine an action runs in; keeps the events sent, in order.</summary>
    public class Fsm
    {
        public readonly List<FsmEvent> EventsSent = new List<FsmEvent>();

        public void Event(FsmEvent fsmEvent) { EventsSent.Add(fsmEvent); }
    }

    public class FsmEvent
    {
        public FsmEvent(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public class FsmGameObject { public GameObject Value; }
    public class FsmString { public string Value; }
    public class FsmInt { public int Value; }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute { public ActionCategoryAttribute(string category) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class CheckForComponentAttribute : Attribute { public CheckForComponentAttribute(Type type) { } }
}
