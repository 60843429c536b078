/*
 * Rebuilds the attribute list for one actor. Repaint first despawns every pooled row, then looks
 * the actor up by id and spawns one row for each class attribute whose screen name is not
 * excluded. Each row gets the attribute's screen name, its value as text and its first sprite.
 */
using plyGame;
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;

namespace Gacha {
    public class ActorAttributeRowSpawner : MonoBehaviour{

        [SerializeField] protected SpawnPool pool;
        [SerializeField] protected ActorAttributeRow prefab;
        [SerializeField] protected List<string> excludedAttributes;

        public void Repaint(string id){
            Empty ();            
            Actor actor = ActorItemManager.instance.Find (id);
            List<ActorAttribute> attributes = actor.actorClass.attributes;

            for (int i = 0; i < attributes.Count; i++) {
                ActorAttribute att = attributes [i];
                // Exclusion compares the screen name exactly, not the short name or ident.
                if (excludedAttributes.Exists (x => x == att.def.screenName)) {
                    continue;
                }

                Transform inst = pool.Spawn (prefab.transform);
                // The second argument keeps the row's world position when it is moved under this
                // object.
                inst.SetParent (transform, true);

                ActorAttributeRow row = inst.GetComponent<ActorAttributeRow> ();
                Debug.Log ("sn: " + att.def.shortName + " scnName: " + att.def.screenName);
                row.Init (att.def.screenName, att.Value.ToString(), att.def.sprites [0]);
            }
        }

        public void Empty(){
            // Despawns every instance the pool holds, including any that other components spawned.
            pool.DespawnAll ();
        }
    }
}
