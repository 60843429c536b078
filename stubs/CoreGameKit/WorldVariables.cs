// Replacement for Core GameKit (DarkTonic.CoreGameKit): WorldVariableTracker, its world variables (one number each) and WorldVariableListener.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.CoreGameKit
{
    /// <summary>
    /// The world variables by name. A variable exists from the first time it is asked for, at 0; the host sets
    /// a starting value through the variable itself. Reset forgets them all.
    /// </summary>
    public static class WorldVariableTracker
    {
        static readonly Dictionary<string, InGameWorldVariable> variables = new Dictionary<string, InGameWorldVariable>();

        static WorldVariableTracker() { EngineHost.OnReset(() => variables.Clear()); }

        /// <summary>True while the scene has not run its first frame: the tracker sets up the scene's variables as the scene starts.</summary>
        public static bool IsInitializing { get { return Time.frameCount == 0; } }

        public static InGameWorldVariable GetWorldVariable(string variableName)
        {
            InGameWorldVariable variable;
            if (!variables.TryGetValue(variableName, out variable))
            {
                variable = new InGameWorldVariable(variableName);
                variables[variableName] = variable;
            }
            return variable;
        }
    }

    /// <summary>
    /// One world variable: a single number, read and written as int (truncated toward zero) or as float.
    /// Each change tells every active, enabled WorldVariableListener with this variableName: UpdateValue when
    /// set as int, UpdateFloatValue when set as float. Setting the value it already has tells no one.
    /// </summary>
    public class InGameWorldVariable
    {
        readonly string name;
        double number;

        internal InGameWorldVariable(string name) { this.name = name; }

        public int CurrentIntValue
        {
            get { return (int)number; }
            set
            {
                int old = CurrentIntValue;
                if (!Change(value)) return;
                foreach (WorldVariableListener listener in Listeners())
                    if (listener.isActiveAndEnabled) listener.UpdateValue(value, old);
            }
        }

        public float CurrentFloatValue
        {
            get { return (float)number; }
            set
            {
                float old = CurrentFloatValue;
                if (!Change(value)) return;
                foreach (WorldVariableListener listener in Listeners())
                    if (listener.isActiveAndEnabled) listener.UpdateFloatValue(value, old);
            }
        }

        /// <summary>Sets the int value (there are no limits here that could refuse it).</summary>
        public void SetIntValueIfAllowed(int newValue) { CurrentIntValue = newValue; }

        bool Change(double newValue)
        {
            if (newValue == number) return false;
            number = newValue;
            return true;
        }

        WorldVariableListener[] Listeners()
        {
            return Array.FindAll(UnityEngine.Object.FindObjectsOfType<WorldVariableListener>(), l => l.variableName == name);
        }
    }

    /// <summary>
    /// Hears the changes of the world variable named variableName while active and enabled. The asset's own
    /// listener shows the value in a UI text; there is none here, so the base methods do nothing.
    /// </summary>
    public class WorldVariableListener : MonoBehaviour
    {
        public string variableName = "";

        public virtual void UpdateValue(int newValue, int oldValue) { }
        public virtual void UpdateFloatValue(float newValue, float oldValue) { }
    }
}
