/*
 * Shows a currency reward and applies it to the funds stored in SIS.DBManager. Without animation,
 * Repaint adds the amount at once, writes and shows it, and fires OnFinished. With animation it
 * only stores the amount. StartAnimation then raises OnIncreaseCurrencyEvent with the old and new
 * totals, and funds change only when SetFunds is called.
 */
using DarkTonic.CoreGameKit;
using GarleLin;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Gacha {
    public class CurrencyRewardUI : MonoBehaviour{
        [SerializeField] TextMeshProUGUI currentAmountText;

        [SerializeField] FormattedText amountText;
        protected string currencyId;
        protected int amount;
        [SerializeField] bool isAnimate = true;

        public IncreaseCurrencyEvent OnIncreaseCurrencyEvent;
        public UnityEvent OnFinished;

        [System.Serializable]
        public class IncreaseCurrencyEvent : UnityEvent<int, int>{
        }

        public void Repaint(string currencyId, int amount){
            int current = SIS.DBManager.GetFunds(currencyId);
            this.currencyId = currencyId;

            // Immediate path: funds of 100 and an amount of 25 store and show 125.
            if (!isAnimate) {
                current += amount;
                SetFunds (current);
            } else {
                this.amount = amount;
            }
            
            if (currentAmountText != null) {
                // In the animated path this still shows the old total, before the reward.
                currentAmountText.SetText (current.ToString ());
            }

            if (amountText != null) {
                amountText.SetText (amount.ToString ());
            }

            if (!isAnimate) {
                Finish ();
            }
        }

        public void StartAnimation () {
            int funds = SIS.DBManager.GetFunds (currencyId);
            if (OnIncreaseCurrencyEvent != null) {
                // Passes the from and to values, for example 100 and 125, without changing stored
                // funds.
                OnIncreaseCurrencyEvent.Invoke (funds, funds + amount);
            }
        }


        public void SetFunds(int value){
            SIS.DBManager.SetFunds (currencyId, value);
            if (currentAmountText != null) {
                currentAmountText.SetText(value.ToString ());
            }
        }

        public void SetWorldVariable () {
            // Always copies the funds of the fixed id "coins", whatever currencyId this component
            // holds.
            WorldVariableTracker.GetWorldVariable ("Coins").SetIntValueIfAllowed (SIS.DBManager.GetFunds ("coins"));
        }

        public void Finish(){
            if (OnFinished != null) {
                OnFinished.Invoke ();
            }
        }
    }
}
