// Replacement for Simple IAP System (SIS): DBManager - the player's funds per currency, player data, purchased and selected products, kept as one JSON document in PlayerPrefs.
using System.Collections.Generic;
using Newtonsoft.Json;
using SimpleJSON;
using UnityEngine;

namespace SIS
{
    /// <summary>
    /// The player's store data, as JSON under the PlayerPrefs key "data" (so an engine reset clears it):
    /// funds per currency (a currency exists once set; an unknown one has 0), player data values by id,
    /// the products bought (in order) and the products selected, by their catalog group (the group name of
    /// IAPManager.GetIAPObjectGroupName, "" for a product not in the catalog).
    /// </summary>
    public static class DBManager
    {
        const string Key = "data";

        sealed class Data
        {
            public Dictionary<string, int> Currency = new Dictionary<string, int>();
            public Dictionary<string, string> Player = new Dictionary<string, string>();
            public List<string> Purchased = new List<string>();
            public Dictionary<string, List<string>> Selected = new Dictionary<string, List<string>>();
        }

        static Data Read()
        {
            string json = PlayerPrefs.GetString(Key, "");
            Data data = string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<Data>(json);
            return data ?? new Data();
        }

        static void Write(Data data) { PlayerPrefs.SetString(Key, JsonConvert.SerializeObject(data)); }

        public static int GetFunds(string currency)
        {
            int value;
            return Read().Currency.TryGetValue(currency, out value) ? value : 0;
        }

        public static void SetFunds(string currency, int value)
        {
            Data data = Read();
            data.Currency[currency] = value;
            Write(data);
        }

        /// <summary>A copy of every currency's funds.</summary>
        public static Dictionary<string, int> GetAllCurrencies() { return Read().Currency; }

        /// <summary>The value stored for the id, or null when none is.</summary>
        public static JSONNode GetPlayerData(string id)
        {
            string value;
            return Read().Player.TryGetValue(id, out value) ? new JSONData(value) : null;
        }

        /// <summary>Stores the node's value for the id; a null node removes it.</summary>
        public static void SetPlayerData(string id, JSONNode data)
        {
            Data stored = Read();
            if (ReferenceEquals(data, null)) stored.Player.Remove(id);
            else stored.Player[id] = data.Value;
            Write(stored);
        }

        public static void SetToPurchased(string id)
        {
            Data data = Read();
            if (data.Purchased.Contains(id)) return;
            data.Purchased.Add(id);
            Write(data);
        }

        /// <summary>A copy of the ids bought, in the order they were bought.</summary>
        public static List<string> GetAllPurchased() { return Read().Purchased; }

        /// <summary>Marks the product selected in its group; single unselects the group's other products first.</summary>
        public static void SetToSelected(string id, bool single)
        {
            Data data = Read();
            string group = IAPManager.GetIAPObjectGroupName(id) ?? "";
            List<string> ids;
            if (!data.Selected.TryGetValue(group, out ids)) data.Selected[group] = ids = new List<string>();
            if (single) ids.RemoveAll(x => x != id);
            if (!ids.Contains(id)) ids.Add(id);
            Write(data);
        }

        /// <summary>A copy of the selected ids, by group.</summary>
        public static Dictionary<string, List<string>> GetAllSelected() { return Read().Selected; }
    }
}
