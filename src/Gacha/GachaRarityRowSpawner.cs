/*
 * Lists a gacha machine's drop tables from highest chance to lowest, creating one rarity row per
 * entry under the viewport.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gacha {
    public class GachaRarityRowSpawner : MonoBehaviour {

        [SerializeField] GachaRarityRow prefab;
        [SerializeField] RectTransform viewport;

        public void Init (string id) {
            GachaMachineData machineData = SceneSingleton<GachaMachineManager>.instance.GetGachaMachine (id);
            List<DropTableEntry> dropTables = machineData.dropTables;
            // Sorts the machine's own list in place. Chances are parsed as whole numbers after
            // trimming '%', so "25%" sorts above "10%".
            dropTables.Sort (delegate(DropTableEntry x, DropTableEntry y) {
                return (int.Parse (y.chance.Trim(trimCharacters)) - int.Parse (x.chance.Trim(trimCharacters)));
            });
            for (int i = 0; i < dropTables.Count; i++) {
                GachaRarityRow inst = Instantiate (prefab, viewport);
                // Each row gets the drop table's rarity and the chance string as stored, percent
                // sign included.
                inst.Init (dropTables [i].dropTable.rarity, dropTables [i].chance);
            }
        }

        static char[] trimCharacters = new char[]{'%'};
    }
}
