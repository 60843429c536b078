/*
 * Passes SIS in-app purchase results on to UnityEvents while enabled. Handlers subscribe on enable
 * and unsubscribe on disable and destroy. A success is forwarded only for ids in the configured
 * group, or for every id when no group is set, while every failure message is forwarded.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Shop {
    public class ShopItemPurchaseListener : MonoBehaviour{

        /// <summary>
        /// Empty means no filtering; otherwise an id passes only if its IAP group name equals this
        /// exactly.
        /// </summary>
        [SerializeField] protected string groupName;

        public PurchaseSucceededEvent OnPurchaseSucceeded;
        public PurchaseFailedEvent OnPurchaseFailed;
        
        [System.Serializable]
        public class PurchaseSucceededEvent : UnityEvent<string>{
        }

        [System.Serializable]
        public class PurchaseFailedEvent : UnityEvent<string>{
        }

        void OnEnable () {
            SIS.IAPManager.purchaseSucceededEvent += HandleSuccessfulPurchase;
            SIS.IAPManager.purchaseFailedEvent += HandleFailedPurchase;
        }

       
        void OnDisable () {
            SIS.IAPManager.purchaseSucceededEvent -= HandleSuccessfulPurchase;
            SIS.IAPManager.purchaseFailedEvent -= HandleFailedPurchase;
        }

       
        /// <summary>
        /// Removing a handler that is not subscribed has no effect on a C# event, so repeating this
        /// after OnDisable changes nothing.
        /// </summary>
        void OnDestroy () {
            SIS.IAPManager.purchaseSucceededEvent -= HandleSuccessfulPurchase;
            SIS.IAPManager.purchaseFailedEvent -= HandleFailedPurchase;
        }

        public void HandleSuccessfulPurchase (string id) {
            Debug.Log("Successsful-Purchase Received on GameObject " + name);
            
            if (SIS.IAPManager.isDebug)
                Debug.Log("HandleSuccessfulPurchase: " +id);
            // With groupName "gems", an id whose group is "coins" is dropped and
            // OnPurchaseSucceeded does not fire.
            if (!string.IsNullOrEmpty(groupName) && SIS.IAPManager.GetIAPObjectGroupName(id) != groupName)
                return; // return if the group is specified but id is not in group

            if (OnPurchaseSucceeded != null) {
                OnPurchaseSucceeded.Invoke (id);
            }
        }

        void HandleFailedInventory (string error) {
        }

        //if the purchase fails this will return and you'll need to determine what to do for those scenarios.
        void HandleFailedPurchase (string error) {
            if (OnPurchaseFailed != null) {
                OnPurchaseFailed.Invoke (error);
            }
        }
    }
}
