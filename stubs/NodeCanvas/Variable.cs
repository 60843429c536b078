// Replacement for NodeCanvas (NodeCanvas.Framework): Variable and Variable<T>, the named values of a blackboard.
using System;
using UnityEngine;

namespace NodeCanvas.Framework
{
    /// <summary>A blackboard variable; value reads and writes it as object, converting to the variable's type (InvalidCastException when it cannot).</summary>
    [Serializable]
    public abstract class Variable
    {
        [SerializeField] internal string name;
        /// <summary>Added by SetValue with null: it takes its type from the first GetVariable&lt;T&gt;.</summary>
        [SerializeField] internal bool untyped;

        public object value { get { return objectValue; } set { objectValue = value; } }

        internal abstract object objectValue { get; set; }

        internal static T Convert<T>(object value)
        {
            if (value == null) return default(T);
            if (value is T t) return t;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T))) return (T)System.Convert.ChangeType(value, typeof(T));
            throw new InvalidCastException("Cannot use a " + value.GetType().Name + " as a " + typeof(T).Name + ".");
        }
    }

    [Serializable]
    public class Variable<T> : Variable
    {
        [SerializeField] T stored;

        public new T value { get { return stored; } set { stored = value; } }

        internal override object objectValue { get { return stored; } set { stored = Convert<T>(value); } }
    }
}
