// Replacement for Scroll Rect Items Adapter (frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter): working, the list keeps one views holder per item, made from the item prefab under the content (or recycled), and updates it; nothing is laid out or scrolled.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter
{
    /// <summary>The list's settings: the content the item views are parented to.</summary>
    [Serializable]
    public class BaseParams
    {
        public RectTransform content;

        /// <summary>Called by the adapter's Start, before any item is made.</summary>
        public virtual void InitIfNeeded() { }
    }

    /// <summary>The views of one item: its root (a copy of the item prefab) and the index of the item it shows.</summary>
    public abstract class BaseItemViewsHolder
    {
        public RectTransform root;

        public int ItemIndex { get; set; }

        /// <summary>Makes root a copy of the prefab (activated when asked), sets the item index, then collects the views when asked.</summary>
        public virtual void Init(RectTransform rootPrefab, int itemIndex, bool activateRootGameObject = true, bool callCollectViews = true)
        {
            root = UnityEngine.Object.Instantiate(rootPrefab);
            if (activateRootGameObject) root.gameObject.SetActive(true);
            ItemIndex = itemIndex;
            if (callCollectViews) CollectViews();
        }

        /// <summary>Finds the views under root; overridden to keep references to them.</summary>
        public virtual void CollectViews() { }
    }

    /// <summary>
    /// A list of items, each shown by a views holder. Every item has its views holder (there is no viewport, so
    /// every item counts as visible), kept in item order under _Params.content: ResetItems and InsertItems make
    /// holders with CreateViewsHolder (or reuse ones put aside), set their ItemIndex and call UpdateViewsHolder.
    /// Host side: Parameters, GetItemsCount, GetItemViewsHolderIfVisible and ScrolledToItemIndex.
    /// </summary>
    public abstract class SRIA<TParams, TItemViewsHolder> : MonoBehaviour
        where TParams : BaseParams
        where TItemViewsHolder : BaseItemViewsHolder
    {
        [SerializeField]
        protected TParams _Params;

        /// <summary>The holders of the items, holder i showing item i.</summary>
        protected readonly List<TItemViewsHolder> _VisibleItems = new List<TItemViewsHolder>();
        /// <summary>Holders put aside (their root inactive) when the count went down, reused before new ones are made.</summary>
        protected readonly List<TItemViewsHolder> _RecyclableItems = new List<TItemViewsHolder>();

        int scrolledTo = -1;

        /// <summary>As Unity's serializer does, the params start as a new instance (the host fills them through Parameters or EngineHost.Set).</summary>
        protected SRIA()
        {
            Type t = typeof(TParams);
            if (!t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
            {
                _Params = (TParams)Activator.CreateInstance(t);
                SerializedCopy.FillDefaults(_Params);
            }
        }

        public TParams Parameters { get { return _Params; } }

        /// <summary>Host side: the index ScrollTo was last asked to bring into view (-1: none yet).</summary>
        public int ScrolledToItemIndex { get { return scrolledTo; } }

        protected virtual void Start()
        {
            if (_Params != null) _Params.InitIfNeeded();
        }

        public int GetItemsCount() { return _VisibleItems.Count; }

        /// <summary>The holder showing the item (null when there is no such item).</summary>
        public TItemViewsHolder GetItemViewsHolderIfVisible(int itemIndex)
        {
            return itemIndex >= 0 && itemIndex < _VisibleItems.Count ? _VisibleItems[itemIndex] : null;
        }

        /// <summary>Sets the number of items: holders 0..count-1 are kept or made, the others put aside; each kept or made one is updated.</summary>
        public virtual void ResetItems(int itemsCount, bool contentPanEndEdgeStationary = false, bool keepVelocity = false)
        {
            if (itemsCount < 0) throw new ArgumentOutOfRangeException("itemsCount", "The items count cannot be negative.");
            while (_VisibleItems.Count > itemsCount)
            {
                TItemViewsHolder last = _VisibleItems[_VisibleItems.Count - 1];
                _VisibleItems.RemoveAt(_VisibleItems.Count - 1);
                Recycle(last);
            }
            for (int i = 0; i < itemsCount; i++)
            {
                if (i == _VisibleItems.Count) _VisibleItems.Add(Obtain(i));
                TItemViewsHolder vh = _VisibleItems[i];
                vh.ItemIndex = i;
                Place(vh);
                UpdateViewsHolder(vh);
            }
            Arrange();
        }

        /// <summary>Inserts items at index: new holders are made for them and updated; the items after them move up by
        /// itemsCount and their holders are updated with their new index.</summary>
        public virtual void InsertItems(int index, int itemsCount, bool contentPanEndEdgeStationary = false, bool keepVelocity = false)
        {
            if (index < 0 || index > _VisibleItems.Count) throw new ArgumentOutOfRangeException("index", "Insert index " + index + " is outside 0.." + _VisibleItems.Count + ".");
            if (itemsCount < 0) throw new ArgumentOutOfRangeException("itemsCount", "The items count cannot be negative.");
            if (itemsCount == 0) return;
            var made = new List<TItemViewsHolder>();
            for (int i = 0; i < itemsCount; i++) made.Add(Obtain(index + i));
            _VisibleItems.InsertRange(index, made);
            for (int i = index; i < _VisibleItems.Count; i++)
            {
                TItemViewsHolder vh = _VisibleItems[i];
                vh.ItemIndex = i;
                Place(vh);
                UpdateViewsHolder(vh);
            }
            Arrange();
        }

        /// <summary>Brings the item into view. Nothing is laid out here: the index is kept (an index outside the items is ignored).</summary>
        public virtual void ScrollTo(int itemIndex, float normalizedOffsetFromViewportStart = 0f, float normalizedPositionOfItemPivotToUse = 0f)
        {
            if (itemIndex < 0 || itemIndex >= _VisibleItems.Count) return;
            scrolledTo = itemIndex;
        }

        /// <summary>Makes the holder of a new item, its root a copy of the item prefab.</summary>
        protected abstract TItemViewsHolder CreateViewsHolder(int itemIndex);

        /// <summary>Shows the holder's item (ItemIndex) in its views.</summary>
        protected abstract void UpdateViewsHolder(TItemViewsHolder newOrRecycled);

        TItemViewsHolder Obtain(int itemIndex)
        {
            TItemViewsHolder vh;
            if (_RecyclableItems.Count > 0)
            {
                vh = _RecyclableItems[_RecyclableItems.Count - 1];
                _RecyclableItems.RemoveAt(_RecyclableItems.Count - 1);
                vh.ItemIndex = itemIndex;
                if (vh.root != null) vh.root.gameObject.SetActive(true);
                return vh;
            }
            vh = CreateViewsHolder(itemIndex);
            if (vh == null) throw new InvalidOperationException(GetType().Name + ".CreateViewsHolder returned null.");
            vh.ItemIndex = itemIndex;
            return vh;
        }

        void Recycle(TItemViewsHolder vh)
        {
            if (vh.root != null) vh.root.gameObject.SetActive(false);
            _RecyclableItems.Add(vh);
        }

        Transform Content { get { return _Params != null && _Params.content != null ? (Transform)_Params.content : transform; } }

        /// <summary>Parents the holder's root under the content (the list's own transform when no content is set).</summary>
        void Place(TItemViewsHolder vh)
        {
            Transform content = Content;
            if (vh.root != null && vh.root.parent != content) vh.root.SetParent(content, false);
        }

        /// <summary>Puts the item roots last among the content's children, in item order.</summary>
        void Arrange()
        {
            Transform content = Content;
            foreach (TItemViewsHolder vh in _VisibleItems)
            {
                if (vh.root == null || vh.root.parent != content) continue;
                content.children.Remove(vh.root);
                content.children.Add(vh.root);
            }
        }
    }
}
