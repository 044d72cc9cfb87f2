/*
 * Holds a list of items for a RecyclerView, binds each row through subclass hooks, and reports
 * pagination, taps and data changes through public delegate fields. When a row near the end of the
 * list is bound, binding asks for more data. Each view holder forwards a tap with the item last
 * bound to it. A multi-type subclass puts header rows and item rows in one list of wrapper models,
 * and picks layout and binding by whether the wrapper has header text. A snap helper defined
 * alongside skips snapping while the list rests at either end.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Views.Accessibility;
using AndroidX.RecyclerView.Widget;
using AndroidX.RecyclerView.Widget.Helper;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.LayoutParams;
using Object = Java.Lang.Object;

namespace Garmero.Droid.Components.Pagination.RecyclerViews
{
    public abstract class GarmeroRecyclerViewAdapter<T>: RecyclerView.Adapter
    {
        public Action OnFetchRequired;
        public Action<T> OnItemClicked;
        public Action OnNewDataAdded;
        public Action OnDataChanged;
        /// <summary>
        /// Threshold for OnFetchRequired: a fetch is requested when this many rows or fewer remain
        /// after the bound row.
        /// </summary>
        public int RemainingItemsToFetch = 5;
        /// <summary>
        /// Top margin in dp applied to the row bound at position 0; null leaves that row's margin
        /// unchanged.
        /// </summary>
        public int? FirstItemMarginTop = 6;

        public bool IsEmpty => ItemCount == 0;
        
        private readonly List<T> mData;
        /// <summary>
        /// The view type that gets no click effect; it is -1 until DisableClickEffectForViewType is
        /// called, and a later call replaces the earlier value.
        /// </summary>
        private int mViewTypeClickEffectDisabled = -1;

        public abstract void Bind(View view, T obj);

        public abstract int GetLayoutResource(int viewType);

        protected GarmeroRecyclerViewAdapter()
        {
            mData = new List<T>();
        }

        /// <summary>
        /// Notifies a full refresh, then fires OnNewDataAdded before OnDataChanged.
        /// </summary>
        public void AddRange(List<T> newData)
        {
            mData.AddRange(newData);
            
            NotifyDataSetChanged();
            
            OnNewDataAdded?.Invoke();
            OnDataChanged?.Invoke();
        }
        
        public void Add(T data)
        {
            mData.Add(data);
            
            NotifyItemInserted(mData.IndexOf(data));
            
            OnNewDataAdded?.Invoke();
            OnDataChanged?.Invoke();
        }

        /// <summary>
        /// Replacing goes through AddRange, so it notifies a full refresh and fires both callbacks;
        /// Clear fires only OnDataChanged.
        /// </summary>
        public void SetData(List<T> data)
        {
            mData.Clear();
            
            AddRange(data);
        }
        
        public void Clear()
        {
            mData.Clear();
            
            NotifyDataSetChanged();
            
            OnDataChanged?.Invoke();
        }

        /// <summary>
        /// Rebinds only that row and fires neither callback; the index must be within the current
        /// count.
        /// </summary>
        public void UpdateItem(int index, T updatedObject)
        {
            mData[index] = updatedObject;
            
            NotifyItemChanged(index);
        }
        
        public int GetIndex(T obj)
        {
            return mData.IndexOf(obj);
        }

        /// <summary>
        /// Moves the item. The move is notified, and the target position is refreshed.
        /// </summary>
        public void SetIndex(T obj, int index)
        {
            // The old index is taken before removal, and the target index counts positions in the
            // list after removal. For [A, B, C] with SetIndex(C, 0), oldIndex is 2, removal gives
            // [A, B], insertion gives [C, A, B], and a move from 2 to 0 is notified.
            var oldIndex = mData.IndexOf(obj);
            mData.Remove(obj);
            mData.Insert(index, obj);

            // An object that was not in the list is notified as inserted rather than moved.
            if (oldIndex < 0)
                NotifyItemInserted(index);
            else
                NotifyItemMoved(oldIndex, index);
            NotifyItemChanged(index);
        }
        
        public T Get(int index)
        {
            return mData[index];
        }

        public void DisableClickEffectForViewType(int viewType)
        {
            mViewTypeClickEffectDisabled = viewType;
        }

        public override int ItemCount => mData.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            holder.Cast<GarmeroRecyclerViewHolder<T>>().ItemObject = mData[position];

            if (position == 0 && FirstItemMarginTop != null)
            {
                holder.ItemView.Cast<ViewGroup>().SetMarginTopInDp(FirstItemMarginTop.Value);
            }

            // Example: with 20 items and a threshold of 5, binding position 14 gives 20 - 15 = 5
            // and fires. Every bind from position 14 to 19 fires again, so the handler receives
            // repeated calls.
            if (ItemCount - (position + 1) <= RemainingItemsToFetch)
            {
                OnFetchRequired?.Invoke();
            }
            
            Bind(holder.ItemView, mData[position]);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because the RecyclerView attaches the row itself.
            var view = LayoutInflater.From(parent.Context).Inflate(GetLayoutResource(viewType), parent, false);

            if (viewType != mViewTypeClickEffectDisabled)
            {
                view.SetClickableEffect();
            }
            
            // OnItemClicked is captured at this point, so a delegate assigned later does not reach
            // holders that already exist.
            return new GarmeroRecyclerViewHolder<T>(view, OnItemClicked);
        }
    }

    public class GarmeroRecyclerViewHolder<T>: RecyclerView.ViewHolder
    {
        public T ItemObject;
        
        public GarmeroRecyclerViewHolder(View itemView, Action<T> onItemClicked) : base(itemView)
        {
            // ItemObject is read when the tap happens, so the reported item is the one last bound
            // to this holder.
            itemView.SetOnClickListener(new CustomOnClickListener(() =>
            {
                onItemClicked?.Invoke(ItemObject);
            }));
        }
    }

    public abstract class GarmeroRecyclerViewMultiTypeAdapter<T> : GarmeroRecyclerViewAdapter<GarmeroRecyclerViewHeaderValueModel<T>>
    {
        private const int HEADER_TYPE = 1;
        private const int ITEM_TYPE = 2;
        
        protected abstract int ItemLayoutResource { get; }
        protected abstract int HeaderLayoutResource { get; }
        
        protected abstract void BindHeader(View view, string headerTitle);
        protected abstract void BindItem(View view, T obj);

        public GarmeroRecyclerViewMultiTypeAdapter()
        {
            // Header rows lose only the click effect; they still carry the click listener and
            // report their wrapper model when tapped.
            DisableClickEffectForViewType(HEADER_TYPE);
        }
        
        public override int GetLayoutResource(int viewType)
        {
            if (viewType == HEADER_TYPE)
                return HeaderLayoutResource;
            return ItemLayoutResource;
        }

        public override int GetItemViewType(int position)
        {
            return Get(position).IsHeader ? HEADER_TYPE : ITEM_TYPE;
        }

        public override void Bind(View view, GarmeroRecyclerViewHeaderValueModel<T> obj)
        {
            if (obj.IsHeader)
            {
                BindHeader(view, obj.Header);
            }
            else
            {
                BindItem(view, obj.Item);
            }
        }
    }

    public class GarmeroRecyclerViewHeaderValueModel<T>
    {
        public string Header { get; set; }
        public T Item { get; set; }
        
        /// <summary>
        /// A null or empty header makes the wrapper an item row.
        /// </summary>
        public bool IsHeader => !string.IsNullOrEmpty(Header);

        public GarmeroRecyclerViewHeaderValueModel(string header)
        {
            Header = header;
        }
        
        public GarmeroRecyclerViewHeaderValueModel(T item)
        {
            Item = item;
        }
    }

    public class CustomSnapHelper : LinearSnapHelper
    {
        public override View FindSnapView(RecyclerView.LayoutManager layoutManager)
        {
            if (layoutManager is LinearLayoutManager linearLayoutManager)
            {
                if (!NeedToDoSnap(linearLayoutManager))
                {
                    return null;
                }
            }
            
            return base.FindSnapView(layoutManager);
        }

        private bool NeedToDoSnap(LinearLayoutManager linearLayoutManager)
        {
            // Snapping is skipped while the first or the last item is fully visible, so the list
            // can rest flush against either end; otherwise the default linear snap applies. Layout
            // managers that are not LinearLayoutManager always get the default snap.
            return linearLayoutManager.FindFirstCompletelyVisibleItemPosition() != 0 
                   && linearLayoutManager.FindLastCompletelyVisibleItemPosition() != linearLayoutManager.ItemCount - 1;
        }
    }
}
