using System;
using System.Collections.Generic;
using Devdog.InventoryPro;
using UnityEngine;

namespace Gacha {
    /// <summary>
    /// A gacha machine: the drop tables it draws from, each with its chance, e.g. "70%".
    /// </summary>
    [CreateAssetMenu (menuName = "Gacha/GachaMachine")]
    public class GachaMachineData : ScriptableObject {
        public string id;
        public List<DropTableEntry> dropTables;
    }

    [Serializable]
    public class DropTableEntry {
        public string chance;
        public DropTable dropTable;
    }

    /// <summary>
    /// The items of one rarity that a machine can drop.
    /// </summary>
    [CreateAssetMenu (menuName = "Gacha/DropTable")]
    public class DropTable : ScriptableObject {
        public ItemRarity rarity;
    }
}
