/*
 * Checks two PlayerPrefs-backed stores, a string store and an id cache: each buffers a value,
 * writes it with Save, and a second instance that loads at start raises its load event with that
 * value. Empty or absent values raise no event.
 */
using System.Collections.Generic;
using Gacha;
using GarleLin;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SaveLoadTests : EngineTest
    {
        /// <summary>
        /// Every store uses the key inventory, so a saver and a later loader meet on it; load
        /// events go to the caller's list.
        /// </summary>
        static PlayerPrefsStringSaveLoad MakeStore(bool loadAtStart, List<string> loaded)
        {
            var store = Make<PlayerPrefsStringSaveLoad>();
            EngineHost.Set(store, "key", "inventory");
            EngineHost.Set(store, "loadAtStart", loadAtStart);
            store.OnLoadedEvent.AddListener(loaded.Add);
            return store;
        }

        static ActiveIdCache MakeCache(bool loadAtStart, List<string> loaded)
        {
            var cache = Make<ActiveIdCache>();
            EngineHost.Set(cache, "prefsId", "activeWeapon");
            EngineHost.Set(cache, "isLoadAtStart", loadAtStart);
            cache.OnLoadIdEvent.AddListener(loaded.Add);
            return cache;
        }

        [Fact]
        public void StringSaveLoadSavesBufferedStringAndLoadsItAtStart()
        {
            var loaded = new List<string>();
            var saver = MakeStore(false, loaded);
            saver.SetString("{\"coins\":5}");
            saver.Save();
            // A second store with loadAtStart reads the key on its first step and reports the
            // saved string once.
            MakeStore(true, loaded);
            EngineHost.Step();
            Assert.Equal(new[] { "{\"coins\":5}" }, loaded);
        }

        [Fact]
        public void StringSaveLoadRaisesNoEventForEmptyValue()
        {
            var loaded = new List<string>();
            var store = MakeStore(false, loaded);
            // Saving an empty string leaves Load nothing to report.
            store.Save("");
            store.Load();
            Assert.Empty(loaded);
        }

        [Fact]
        public void ActiveIdCacheSavesCachedIdAndLoadsItAtStart()
        {
            var loaded = new List<string>();
            var saver = MakeCache(false, loaded);
            saver.SetId("shotgun");
            saver.Save();
            // The loader reads activeWeapon at start and reports the saver's id.
            MakeCache(true, loaded);
            EngineHost.Step();
            Assert.Equal(new[] { "shotgun" }, loaded);
        }

        [Fact]
        public void ActiveIdCacheRaisesNoEventWhenNothingSaved()
        {
            var loaded = new List<string>();
            // Nothing is saved under activeWeapon in this test, so loading at start is expected to
            // report nothing.
            MakeCache(true, loaded);
            EngineHost.Step();
            Assert.Empty(loaded);
        }
    }
}
