// Stand-in for the Subscription SDK's client API (Subscription, Subscription.ClientModels): plain, subscribing is the service's and there is none; keeps the calls made and answers each with an error on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Subscription
{
    public delegate void ErrorCallback(SubscriptionError error);

    /// <summary>Why a call failed.</summary>
    public class SubscriptionError
    {
        public SubscriptionError(string errorMessage) { ErrorMessage = errorMessage; }

        public string ErrorMessage { get; private set; }
        public override string ToString() { return ErrorMessage; }
    }

    public static class SubscriptionClientAPI
    {
        public delegate void SubscribeCallback(ClientModels.SubscribeResult result);
        public delegate void UnsubscribeCallback(ClientModels.UnsubscribeResult result);

        class Pending
        {
            public int frame;
            public Action answer;
        }

        static readonly List<string> requests = new List<string>();
        static readonly List<Pending> pending = new List<Pending>();

        static SubscriptionClientAPI()
        {
            EngineHost.OnFrame(Deliver);
            EngineHost.OnReset(() => { requests.Clear(); pending.Clear(); });
        }

        /// <summary>Host side: the calls made so far, oldest first ("Subscribe", "Unsubscribe").</summary>
        public static IList<string> Requests { get { return requests.AsReadOnly(); } }

        /// <summary>Answers on a later frame through errorCallback: there is no subscription service.</summary>
        public static void Subscribe(SubscribeCallback resultCallback, ErrorCallback errorCallback)
        {
            Fail("Subscribe", errorCallback);
        }

        /// <summary>Answers on a later frame through errorCallback: there is no subscription service.</summary>
        public static void Unsubscribe(UnsubscribeCallback resultCallback, ErrorCallback errorCallback)
        {
            Fail("Unsubscribe", errorCallback);
        }

        static void Fail(string call, ErrorCallback errorCallback)
        {
            requests.Add(call);
            var error = new SubscriptionError(call + " failed: no subscription service is reachable.");
            pending.Add(new Pending { frame = Time.frameCount, answer = () => { if (errorCallback != null) errorCallback(error); } });
        }

        static void Deliver()
        {
            foreach (Pending p in pending.ToArray())
            {
                if (p.frame >= Time.frameCount || !pending.Contains(p)) continue;
                pending.Remove(p);
                p.answer();
            }
        }
    }
}

namespace Subscription.ClientModels
{
    public class SubscribeResult { }

    public class UnsubscribeResult { }
}
