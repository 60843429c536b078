// Replacement for ootii Message Dispatcher (com.ootii.Messages): listeners by message type, messages sent at once or after a delay in real (unscaled) seconds.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.ootii.Messages
{
    public delegate void MessageHandler(IMessage rMessage);

    /// <summary>What a listener receives: the message type, who sent it and the data sent with it.</summary>
    public interface IMessage
    {
        string Type { get; set; }
        object Sender { get; set; }
        object Data { get; set; }
    }

    public static class MessageDispatcher
    {
        class Message : IMessage
        {
            public string Type { get; set; }
            public object Sender { get; set; }
            public object Data { get; set; }
            public float due;
            public long order;
        }

        static readonly Dictionary<string, List<MessageHandler>> listeners = new Dictionary<string, List<MessageHandler>>();
        static readonly List<Message> delayed = new List<Message>();
        static long sent;

        static MessageDispatcher()
        {
            EngineHost.OnFrame(SendDue);
            EngineHost.OnReset(Clear);
        }

        /// <summary>Adds a handler for the message type; a handler added twice is called twice. Listeners are registered at once (immediate or not).</summary>
        public static void AddListener(string rMessageType, MessageHandler rHandler, bool rImmediate = false)
        {
            if (rHandler == null) return;
            List<MessageHandler> list;
            if (!listeners.TryGetValue(rMessageType, out list)) listeners[rMessageType] = list = new List<MessageHandler>();
            list.Add(rHandler);
        }

        /// <summary>Removes one registration of the handler (the last added); removing one that is not there does nothing.</summary>
        public static void RemoveListener(string rMessageType, MessageHandler rHandler)
        {
            List<MessageHandler> list;
            if (rHandler == null || !listeners.TryGetValue(rMessageType, out list)) return;
            int i = list.LastIndexOf(rHandler);
            if (i >= 0) list.RemoveAt(i);
            if (list.Count == 0) listeners.Remove(rMessageType);
        }

        public static void SendMessage(string rType, float rDelay = 0f)
        {
            Send(new Message { Type = rType }, rDelay);
        }

        public static void SendMessage(object rSender, string rType, object rData, float rDelay)
        {
            Send(new Message { Type = rType, Sender = rSender, Data = rData }, rDelay);
        }

        public static void SendMessageData(string rType, object rData, float rDelay = 0f)
        {
            Send(new Message { Type = rType, Data = rData }, rDelay);
        }

        /// <summary>A delay of 0 or less delivers now; otherwise the frame loop delivers once Time.unscaledTime reaches the due time.</summary>
        static void Send(Message message, float delay)
        {
            message.order = ++sent;
            if (delay > 0f)
            {
                message.due = Time.unscaledTime + delay;
                delayed.Add(message);
            }
            else Deliver(message);
        }

        /// <summary>Calls the handlers registered when the message goes out (a copy: handlers may add or remove listeners).</summary>
        static void Deliver(Message message)
        {
            List<MessageHandler> list;
            if (message.Type == null || !listeners.TryGetValue(message.Type, out list)) return;
            foreach (MessageHandler handler in list.ToArray()) handler(message);
        }

        static void SendDue()
        {
            if (delayed.Count == 0) return;
            float now = Time.unscaledTime;
            List<Message> due = delayed.FindAll(m => m.due <= now);
            if (due.Count == 0) return;
            due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.order.CompareTo(b.order));
            foreach (Message m in due)
            {
                delayed.Remove(m);
                Deliver(m);
            }
        }

        static void Clear()
        {
            listeners.Clear();
            delayed.Clear();
        }
    }
}
