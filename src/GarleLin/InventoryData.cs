/*
 * JSON snapshot of the store database in which each property is a live view. Getters read from
 * SIS.DBManager when serialized, and setters write straight back into it when deserialized. The
 * short names c, p, s and x keep the JSON compact. The protected fields are excluded from JSON,
 * and no property uses them. Each setter applies the incoming entries one by one and makes no call
 * for entries absent from the input.
 */
using System.Collections.Generic;
using Subscription.Serialization.JsonFx;

namespace GarleLin {
	public class InventoryData {
		[JsonIgnore] protected Dictionary<string, string> consumables;
		[JsonIgnore] protected Dictionary<string, string> selected;
		[JsonIgnore] protected Dictionary<string, string> purchased;

		[JsonName("c")]
		public Dictionary<string, string> Consumables {
			get {
				// Builds a new dictionary from every IAP key that has player data and skips keys
				// without an entry. This local variable hides the protected field of the same
				// name.
				var consumables = new Dictionary<string, string>{};
				string[] iapKeys = SIS.IAPManager.GetIAPKeys();
				for (int i = 0; i < iapKeys.Length; i++) {
					if (SIS.DBManager.GetPlayerData(iapKeys[i]) != null) {
						// The player data is fetched a second time here and converted to string.
						consumables.Add(iapKeys[i], (string)SIS.DBManager.GetPlayerData(iapKeys[i]));
					}
				}
				return consumables;
			}
			set {
				foreach (var consume in value) {
					// Each value is wrapped in a JSONData node before it is stored under its key.
					SIS.DBManager.SetPlayerData(consume.Key, new SimpleJSON.JSONData(consume.Value));
				}
			}
		}

		[JsonName("p")]
		public List<string> Purchased {
			get {
				return SIS.DBManager.GetAllPurchased();
			}
			set {
				foreach (var purchase in value) {
					SIS.DBManager.SetToPurchased(purchase);
				}
			}
		}

		[JsonName("s")]
		public Dictionary<string, List<string>> Selected {
			get {
				return SIS.DBManager.GetAllSelected();
			}
			set {
				foreach (var select in value) {
					// Only the inner item ids are passed to SetToSelected. The outer key of each
					// group is not used when restoring.
					foreach (var selected in select.Value) {
						SIS.DBManager.SetToSelected(selected, true);
					}
				}
			}
		}

		[JsonName("x")]
		public Dictionary<string, int> Currencies {
			get {
				return SIS.DBManager.GetAllCurrencies();
			}
			set {
				UnityEngine.Debug.Log(UnityEngine.JsonUtility.ToJson(value));
				foreach (var currency in value) {
					// Each currency's amount from the input is passed to SetFunds as it stands.
					SIS.DBManager.SetFunds(currency.Key, currency.Value);
				}
			}
		}
	}
}
