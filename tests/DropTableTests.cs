/*
 * Checks ItemDropTable's weighted picks, with entries built by setting their private fields by
 * name. Seeding Random with 3 makes the counts repeatable.
 */
using System.Linq;
using Probinsyano2;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DropTableTests : EngineTest
    {
        readonly GameObject ammo, medkit;

        public DropTableTests()
        {
            ammo = EngineHost.MarkPrefab(new GameObject("Ammo"));
            medkit = EngineHost.MarkPrefab(new GameObject("Medkit"));
        }

        static ItemDropTableEntry Entry(GameObject prefab, float categoryWeight, float weight, float modifier)
        {
            var entry = new ItemDropTableEntry();
            EngineHost.Set(entry, "prefab", prefab);
            EngineHost.Set(entry, "categoryWeight", categoryWeight);
            EngineHost.Set(entry, "weight", weight);
            EngineHost.Set(entry, "categoryWeightModifier", modifier);
            return entry;
        }

        static ItemDropTable Table(params ItemDropTableEntry[] entries)
        {
            var table = ScriptableObject.CreateInstance<ItemDropTable>();
            EngineHost.Set(table, "table", entries);
            return table;
        }

        [Fact]
        public void GetRandomPicksInProportionToWeight()
        {
            var table = Table(Entry(ammo, 1f, 2f, 0f), Entry(medkit, 1f, 6f, 0f));
            Random.InitState(3);
            // Equal category weights leave only the item weights, 2 and 6, to decide.
            int ammoPicks = Enumerable.Range(0, 2000).Count(_ => table.GetRandom(0f) == ammo);
            Assert.InRange(ammoPicks, 400, 600); // a quarter of 2000
        }

        [Fact]
        public void CategoryModifierAddsPercentOfItsWeight()
        {
            // 12 is the weight 2 plus 50 percent of the modifier 10 times that weight. At 1000
            // percent the medkit, with category weight 0, rises to 100 beside ammo's 1, so the sum
            // is 101 and the medkit wins about 100 draws in 101.
            Assert.Equal(12f, Entry(ammo, 1f, 2f, 10f).GetDropChanceWithModifier(50f), 4);

            var table = Table(Entry(ammo, 1f, 1f, 0f), Entry(medkit, 0f, 1f, 10f));
            Random.InitState(3);
            // At 0 percent the medkit has no weight at all, so every draw is ammo.
            Assert.All(Enumerable.Range(0, 50), _ => Assert.Same(ammo, table.GetRandom(0f)));
            Assert.Equal(101f, table.GetDropChanceSum(1000f), 3);
            Assert.InRange(Enumerable.Range(0, 100).Count(_ => table.GetRandom(1000f) == medkit), 90, 100);
        }
    }
}
