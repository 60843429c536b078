/*
 * Spawns a random item from the current drop table at a fixed point, using a world variable as the
 * drop-chance modifier; the table can be swapped at runtime and restored to the inspector-assigned
 * one.
 */
using DarkTonic.CoreGameKit;
using UnityEngine;

namespace Probinsyano2
{
    public class ItemDropper : MonoBehaviour
    {
        public ItemDropTable dropTable;

        [SerializeField] private Transform dropSpawnPosition;
        [SerializeField] private string categoryWeightModifierWorldVariable = "BonusPowerupChance";
        
        private ItemDropTable defaultDropTable;

        private void Awake()
        {
            // Captured in Awake so ResetDropTable can return here after any number of SetDropTable
            // calls.
            defaultDropTable = dropTable;
        }

        public void ResetDropTable()
        {
            dropTable = defaultDropTable;
        }

        public void DropRandomItem()
        {
            GameObject prefab = dropTable.GetRandom(WorldVariableTracker.GetWorldVariable(categoryWeightModifierWorldVariable).CurrentFloatValue);
            if (prefab != null)
            {
                PoolBoss.Spawn(prefab.transform, dropSpawnPosition.position, Quaternion.identity, PoolBoss.Trans);
            }
        }

        public void SetDropTable(ItemDropTable newDropTable)
        {
            dropTable = newDropTable;
        }

    }
}
