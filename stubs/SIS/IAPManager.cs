// Stand-in for Simple IAP System (SIS): IAPManager - plain, billing is the store's: the product catalog (ids in groups) and the purchase events, which only the host raises.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SIS
{
    /// <summary>A product of the catalog.</summary>
    [Serializable]
    public class IAPObject
    {
        public string id = "";
    }

    /// <summary>A named group of products (a shop category).</summary>
    [Serializable]
    public class IAPGroup
    {
        public string name = "";
        public List<IAPObject> items = new List<IAPObject>();
    }

    /// <summary>
    /// The scene's IAP manager: IAPs is the product catalog, in groups. There is no store here: nothing is ever
    /// bought, so purchaseSucceededEvent and purchaseFailedEvent are raised only by the host, through
    /// RaisePurchaseSucceeded and RaisePurchaseFailed. Reset clears the handlers, isDebug and the instance.
    /// </summary>
    public class IAPManager : MonoBehaviour
    {
        static IAPManager current;

        public static bool isDebug;
        public static event Action<string> purchaseSucceededEvent;
        public static event Action<string> purchaseFailedEvent;

        public List<IAPGroup> IAPs = new List<IAPGroup>();

        static IAPManager()
        {
            EngineHost.OnReset(() =>
            {
                current = null;
                isDebug = false;
                purchaseSucceededEvent = null;
                purchaseFailedEvent = null;
            });
        }

        void Awake() { if (current == null) current = this; }

        /// <summary>The scene's IAPManager: the first to awake, else the first active one found, else null.</summary>
        public static IAPManager GetInstance()
        {
            if (current == null) current = FindObjectOfType<IAPManager>();
            return current;
        }

        /// <summary>The ids of every product in the catalog, group by group; empty without an IAPManager.</summary>
        public static string[] GetIAPKeys()
        {
            var keys = new List<string>();
            IAPManager manager = GetInstance();
            if (manager != null)
                foreach (IAPGroup g in manager.IAPs)
                    foreach (IAPObject o in g.items) keys.Add(o.id);
            return keys.ToArray();
        }

        /// <summary>The name of the group the product is in; null when the catalog has no such product.</summary>
        public static string GetIAPObjectGroupName(string id)
        {
            IAPManager manager = GetInstance();
            if (manager != null)
                foreach (IAPGroup g in manager.IAPs)
                    foreach (IAPObject o in g.items)
                        if (o.id == id) return g.name;
            return null;
        }

        /// <summary>Host side: tells the handlers that the product was bought (the stand-in itself never does).</summary>
        public static void RaisePurchaseSucceeded(string id)
        {
            Action<string> handlers = purchaseSucceededEvent;
            if (handlers != null) handlers(id);
        }

        /// <summary>Host side: tells the handlers that a purchase failed, with the error.</summary>
        public static void RaisePurchaseFailed(string error)
        {
            Action<string> handlers = purchaseFailedEvent;
            if (handlers != null) handlers(error);
        }
    }
}
