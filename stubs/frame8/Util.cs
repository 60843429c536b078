// Replacement for Scroll Rect Items Adapter's utilities (frame8.ScrollRectItemsAdapter.Util): working, params with an item prefab and a lazy data list whose models are made on first read.
using System;
using System.Collections.Generic;
using UnityEngine;
using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter;

namespace frame8.ScrollRectItemsAdapter.Util
{
    /// <summary>Params with the prefab each item's views are copied from.</summary>
    [Serializable]
    public class BaseParamsWithPrefab : BaseParams
    {
        public RectTransform itemPrefab;
    }

    /// <summary>Params with the items' models in a lazy list: Data is made at the adapter's Start with NewModelCreator,
    /// which makes the model of an index the first time it is read. The list is the caller's to keep in step with the
    /// adapter's items.</summary>
    [Serializable]
    public class BaseParamsWithPrefabAndLazyData<TData> : BaseParamsWithPrefab
    {
        public Func<int, TData> NewModelCreator { get; set; }
        public LazyList<TData> Data { get; set; }

        public override void InitIfNeeded()
        {
            base.InitIfNeeded();
            if (Data == null) Data = new LazyList<TData>(NewModelCreator, 0);
        }
    }

    /// <summary>A list whose values are made on first read by the creator, given the index read (default(TValue) when there is no creator).</summary>
    public class LazyList<TValue>
    {
        class Slot
        {
            public bool made;
            public TValue value;
        }

        readonly List<Slot> slots = new List<Slot>();
        readonly Func<int, TValue> creator;

        public LazyList(Func<int, TValue> newValueCreator, int initialCount)
        {
            creator = newValueCreator;
            Insert(0, initialCount);
        }

        public int Count { get { return slots.Count; } }

        public TValue this[int index]
        {
            get
            {
                if (index < 0 || index >= slots.Count) throw new ArgumentOutOfRangeException("index", "Index " + index + " is outside the list of " + slots.Count + ".");
                Slot slot = slots[index];
                if (!slot.made)
                {
                    slot.value = creator == null ? default(TValue) : creator(index);
                    slot.made = true;
                }
                return slot.value;
            }
        }

        /// <summary>Inserts count values, not made yet, at index; the values after them move up.</summary>
        public void Insert(int index, int count)
        {
            if (index < 0 || index > slots.Count) throw new ArgumentOutOfRangeException("index", "Insert index " + index + " is outside 0.." + slots.Count + ".");
            if (count < 0) throw new ArgumentOutOfRangeException("count", "The count cannot be negative.");
            for (int i = 0; i < count; i++) slots.Insert(index, new Slot());
        }

        public void Clear() { slots.Clear(); }
    }
}
