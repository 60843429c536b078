using System.Collections.Generic;
using UnityEngine;

namespace Gacha {
    /// <summary>
    /// The scene's gacha machines, found by id.
    /// </summary>
    public class GachaMachineManager : SceneSingleton<GachaMachineManager> {

        [SerializeField] List<GachaMachineData> machines;

        public GachaMachineData GetGachaMachine (string id) {
            return machines.Find (x => x.id == id);
        }
    }
}
