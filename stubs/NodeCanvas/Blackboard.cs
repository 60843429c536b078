// Replacement for NodeCanvas (NodeCanvas.Framework): IBlackboard and the Blackboard component - variables by name, read and written by tasks, scripts and BBParameters.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public interface IBlackboard
    {
        /// <summary>The variable of that name, or null.</summary>
        Variable GetVariable(string name);

        /// <summary>The variable of that name and type, or null (also when its type differs).</summary>
        Variable<T> GetVariable<T>(string name);

        /// <summary>The variable's value as T; default(T) when there is no such variable.</summary>
        T GetValue<T>(string name);

        /// <summary>Sets the variable's value; a missing variable is added, of the value's type.</summary>
        void SetValue(string name, object value);
    }

    /// <summary>
    /// The variables are the scene's content; a script, the host or a task adds one by setting it
    /// (SetValue or the indexer): it takes the type of its first value, and one first set to null
    /// takes the type of its first GetVariable&lt;T&gt; while its value fits. Instantiate copies the variables.
    /// </summary>
    public class Blackboard : MonoBehaviour, IBlackboard
    {
        [SerializeField] List<Variable> variables = new List<Variable>();

        public object this[string varName]
        {
            get { Variable v = GetVariable(varName); return v == null ? null : v.value; }
            set { SetValue(varName, value); }
        }

        public Variable GetVariable(string name)
        {
            return variables.Find(v => v.name == name);
        }

        public Variable<T> GetVariable<T>(string name)
        {
            int i = variables.FindIndex(v => v.name == name);
            if (i < 0) return null;
            if (variables[i] is Variable<T> typed) return typed;
            object current = variables[i].value;
            if (!variables[i].untyped || !(current == null || current is T)) return null;
            typed = new Variable<T> { name = name };
            typed.value = Variable.Convert<T>(current);
            variables[i] = typed;
            return typed;
        }

        public T GetValue<T>(string name)
        {
            Variable v = GetVariable(name);
            return v == null ? default(T) : Variable.Convert<T>(v.value);
        }

        public void SetValue(string name, object value)
        {
            Variable v = GetVariable(name);
            if (v == null)
            {
                Type type = value == null ? typeof(object) : value.GetType();
                v = (Variable)Activator.CreateInstance(typeof(Variable<>).MakeGenericType(type));
                v.name = name;
                v.untyped = value == null;
                variables.Add(v);
            }
            v.value = value;
        }
    }
}
