using System.Collections.Generic;
using Devdog.InventoryPro;
using plyGame;
using UnityEngine;

namespace Gacha {
    /// <summary>
    /// The plyGame actor behind each inventory item, known by the item's name: it holds the item's
    /// level, XP and attributes. An item's actor is made from the actor prefab of that name the first
    /// time it is loaded, and is named after the item so that its saved values are found again.
    /// </summary>
    public class ActorItemManager : SceneSingleton<ActorItemManager> {

        [SerializeField] List<Actor> actorPrefabs;

        Dictionary<string, Actor> actors = new Dictionary<string, Actor> ();

        /// <summary>
        /// The loaded actor of the item, or null when it has not been loaded.
        /// </summary>
        public Actor Find (string id) {
            Actor actor;
            actors.TryGetValue (ItemName (id), out actor);
            return actor;
        }

        public Actor Load (InventoryItemBase item) {
            return Load (item.name);
        }

        public Actor Load (string id) {
            string itemName = ItemName (id);
            Actor actor = Find (itemName);
            if (actor == null) {
                actor = Instantiate (actorPrefabs.Find (x => x.name == itemName), transform);
                actor.name = itemName;
                actors [itemName] = actor;
            }
            return actor;
        }

        /// <summary>
        /// Items in the inventory are copies of the database items, named with "(Clone)".
        /// </summary>
        static string ItemName (string id) {
            return id.Replace ("(Clone)", "");
        }
    }
}
