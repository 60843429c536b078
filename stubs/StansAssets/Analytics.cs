// Stand-in for Stan's Assets Android Native (SA.AndroidNative.Firebase): plain, analytics is the service's; keeps whether Init was called and the events logged, with their parameters, in order.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace SA.AndroidNative.Firebase
{
    public static class Analytics
    {
        /// <summary>One logged event as the host reads it back: its name and a copy of its parameters (empty when none were given).</summary>
        public class LoggedEvent
        {
            internal LoggedEvent(string name, IDictionary<string, object> parameters)
            {
                Name = name;
                Parameters = parameters;
            }

            public string Name { get; private set; }
            public IDictionary<string, object> Parameters { get; private set; }
            public override string ToString() { return Name + " (" + Parameters.Count + " parameters)"; }
        }

        static readonly List<LoggedEvent> events = new List<LoggedEvent>();

        static Analytics() { EngineHost.OnReset(Clear); }

        /// <summary>Host side: true once Init has been called.</summary>
        public static bool IsInitialized { get; private set; }

        /// <summary>Host side: the events logged so far, oldest first (also those logged before Init).</summary>
        public static IList<LoggedEvent> Events { get { return events.AsReadOnly(); } }

        public static void Init() { IsInitialized = true; }

        /// <summary>Keeps the event; the parameters are copied when logged (null: none).</summary>
        public static void LogEvent(string eventName, Dictionary<string, object> data)
        {
            var copy = data == null ? new Dictionary<string, object>() : new Dictionary<string, object>(data);
            events.Add(new LoggedEvent(eventName, new ReadOnlyDictionary<string, object>(copy)));
        }

        static void Clear()
        {
            events.Clear();
            IsInitialized = false;
        }
    }
}
