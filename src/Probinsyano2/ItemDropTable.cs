/*
 * Picks a prefab by weighted random choice. Each entry's weight is its category weight, raised by
 * a percentage of a modifier, times its own weight. GetRandom draws a number below the sum of all
 * modified chances. It then walks the entries, subtracting each chance until the draw falls inside
 * one.
 */
using System;
using UnityEngine;

namespace Probinsyano2
{
    [CreateAssetMenu(menuName = "AP2/Powerups/DropTable")]
    public class ItemDropTable : ScriptableObject
    {
        [SerializeField] private ItemDropTableEntry[] table;

        public ItemDropTableEntry[] Table => table;

        public GameObject GetRandom(float categoryModifier)
        {
            // The same modifier has to reach both the sum and each entry's chance, or the draw
            // range and the walk would not line up.
            float rand = UnityEngine.Random.Range(0f, GetDropChanceSum(categoryModifier));
            for (int i = 0; i < table.Length; i++)
            {
                if (rand < table[i].GetDropChanceWithModifier(categoryModifier))
                {
                    return table[i].Prefab;
                }

                rand -= table[i].GetDropChanceWithModifier(categoryModifier);
            }

            // A float Random.Range can return the sum itself, and rounding can leave rand at or
            // above the last chance; both cases land on the last entry. The table needs at least
            // one entry.
            return table[table.Length - 1].Prefab;
        }

        public float GetDropChanceSum(float categoryModifier)
        {
            float result = 0;
            for (int i = 0; i < table.Length; i++)
            {
                result += table[i].GetDropChanceWithModifier(categoryModifier);
            }
            return result;
        }
    }

    [Serializable]
    public class ItemDropTableEntry
    {
        [SerializeField] private GameObject prefab;
        [SerializeField] private float categoryWeight;
        [SerializeField] private float weight;
        [SerializeField] private float categoryWeightModifier;

        public GameObject Prefab => prefab;

        public float DropChance => categoryWeight * weight;

        public float GetDropChanceWithModifier(float modValue)
        {
            // Example: categoryWeight 10, weight 2, categoryWeightModifier 50 and modValue 20 give
            // ((50*20)/100 + 10) * 2 = 40, while DropChance ignores the modifier and gives 20.
            return (((categoryWeightModifier * modValue) / 100) + categoryWeight)  * weight;
        }
    }
}
