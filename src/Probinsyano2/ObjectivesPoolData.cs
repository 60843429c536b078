/*
 * Editor-filled asset with fourteen ObjectiveData lists, one per objective kind named by its
 * field. Nothing in this class picks from the lists or checks their contents.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Probinsyano2
{
    /// <summary>
    /// Holds a pool to choose from with all objectives in the game
    /// </summary>
    public class ObjectivesPoolData : ScriptableObject
    {
        /// <summary>
        /// Each list may be empty or hold repeats, and nothing here checks that an entry's category
        /// matches its list.
        /// </summary>
        public List<ObjectiveData> absorbArmorPowerup;
        public List<ObjectiveData> defeatBoss;
        public List<ObjectiveData> defeatCardoPistol;
        public List<ObjectiveData> defeatComboBullets;
        public List<ObjectiveData> defeatEnemies;
        public List<ObjectiveData> defeatSpecialWeapon;
        public List<ObjectiveData> deflectBullets;
        public List<ObjectiveData> destroyShields;
        public List<ObjectiveData> getHeadShots;
        public List<ObjectiveData> getMultiKill;
        public List<ObjectiveData> noHit;
        public List<ObjectiveData> removeKevlars;
        public List<ObjectiveData> rescueHostages;
        public List<ObjectiveData> usePowerup;
    }
}
