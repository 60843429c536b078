/*
 * Serializable reward entry that pairs an id with an amount, defaulting to 1.
 */
using System;
using UnityEngine;

namespace Gacha {
    [Serializable]
    public class RewardData{

        public string id;

        [SerializeField]
        public int amount = 1;
    }
}
