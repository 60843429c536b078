/*
 * Logs a Firebase event for the crate type whose configured id matches the purchased id. Ids are
 * checked in the order normal, rare, legendary, so the first match wins, and an unknown id logs
 * nothing.
 */
using UnityEngine;

namespace Probinsyano2 {
    public class CratePurchasedHandler : MonoBehaviour {

        [SerializeField]
        private string normalCrateId;
        [SerializeField]
        private string rareCrateId;
        [SerializeField]
        private string legendaryCrateId;
        [SerializeField]
        private FirebaseEventLogger fbLogger;

        public void HandleCratePurchased(string id) {
            if(id == normalCrateId) {
                fbLogger.LogNormalCratePurchase();
            } else if(id == rareCrateId) {
                fbLogger.LogRareCratePurchase();
            } else if(id == legendaryCrateId) {
                fbLogger.LogLegendaryCratePurchase();
            }
        }
    }
}
