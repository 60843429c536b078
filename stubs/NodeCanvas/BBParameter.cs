// Replacement for NodeCanvas (NodeCanvas.Framework): BBParameter<T> - a task's value of its own, or the blackboard variable it names.
using System;
using UnityEngine;

namespace NodeCanvas.Framework
{
    internal interface IBindable
    {
        void Bind(IBlackboard blackboard);
    }

    /// <summary>
    /// With no name, value is the parameter's own. With a name, once its task runs on a blackboard,
    /// value reads that blackboard variable (default(T) while it is missing) and writes it (adding it
    /// when missing); before that it reads and writes its own value.
    /// </summary>
    [Serializable]
    public class BBParameter<T> : IBindable
    {
        [SerializeField] T ownValue;
        [NonSerialized] IBlackboard bb;

        public BBParameter() { }

        BBParameter(T value) { ownValue = value; }

        /// <summary>The blackboard variable the parameter is bound to; null or empty for none.</summary>
        public string name { get; set; }

        bool bound { get { return bb != null && !string.IsNullOrEmpty(name); } }

        public T value
        {
            get { return bound ? bb.GetValue<T>(name) : ownValue; }
            set { if (bound) bb.SetValue(name, value); else ownValue = value; }
        }

        /// <summary>True when the value is null or a destroyed engine object.</summary>
        public bool isNull
        {
            get
            {
                object v = value;
                return v == null || (v is UnityEngine.Object o && !UnityEngine.Object.IsAlive(o));
            }
        }

        void IBindable.Bind(IBlackboard blackboard) { bb = blackboard; }

        public static implicit operator BBParameter<T>(T value) { return new BBParameter<T>(value); }

        /// <summary>"$name" when bound by name, else the value, as a task's info shows it.</summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(name)) return "$" + name;
            object v = ownValue;
            return v == null ? "null" : v.ToString();
        }
    }
}
