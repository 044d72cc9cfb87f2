// Stands in for AndroidX.RecyclerView: the recycler view asks its adapter for every item (create +
// bind) when the adapter is set or notified, so the host shows all rows; layout managers keep their
// settings.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Host;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public partial class RecyclerView : ViewGroup
    {
        public const int NoPosition = -1;
        public const int Horizontal = 0;
        public const int Vertical = 1;
        public const int ScrollStateIdle = 0;

        private Adapter adapter;
        private LayoutManager layoutManager;
        private readonly List<OnScrollListener> scrollListeners = new List<OnScrollListener>();
        private readonly List<ItemDecoration> decorations = new List<ItemDecoration>();
        private readonly List<ViewHolder> holders = new List<ViewHolder>();

        public RecyclerView(Context context)
            : base(context)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public bool NestedScrollingEnabled { get; set; } = true;

        public bool HasFixedSize { get; private set; }

        public int ItemDecorationCount => decorations.Count;

        public event EventHandler<ScrollEventArgs> ScrollChangedEvent;

        public void SetHasFixedSize(bool hasFixedSize)
        {
            HasFixedSize = hasFixedSize;
        }

        public virtual void SetAdapter(Adapter value)
        {
            adapter?.Detach(this);
            adapter = value;
            adapter?.Attach(this);
            // Unlike AndroidX, which creates holders lazily during layout for the visible rows
            // only and recycles them, this stub creates and binds a holder for every item as soon
            // as the adapter is set.
            Rebuild();
        }

        public Adapter GetAdapter() => adapter;

        // Item views inflated with the list as parent get the list's params, margins included.
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public void SetLayoutManager(LayoutManager value)
        {
            layoutManager = value;
            if (value != null)
            {
                value.RecyclerView = this;
            }
        }

        public LayoutManager GetLayoutManager() => layoutManager;

        /// <summary>
        /// Decorations are only stored. GetItemOffsets and OnDraw are never called here, whereas
        /// AndroidX asks every decoration for offsets and drawing.
        /// </summary>
        public void AddItemDecoration(ItemDecoration decor)
        {
            decorations.Add(decor);
        }

        public void RemoveItemDecoration(ItemDecoration decor)
        {
            decorations.Remove(decor);
        }

        public void AddOnScrollListener(OnScrollListener listener)
        {
            scrollListeners.Add(listener);
        }

        public void RemoveOnScrollListener(OnScrollListener listener)
        {
            scrollListeners.Remove(listener);
        }

        public void ClearOnScrollListeners()
        {
            scrollListeners.Clear();
        }

        public void ScrollToPosition(int position)
        {
            // The base LayoutManager.ScrollToPosition is empty and LinearLayoutManager does not
            // override it, so nothing moves in this stub. In AndroidX the position is brought into
            // view.
            layoutManager?.ScrollToPosition(position);
        }

        public void SmoothScrollToPosition(int position)
        {
            // This jumps at once through ScrollToPosition. No animation runs, unlike AndroidX.
            ScrollToPosition(position);
        }

        public void SmoothScrollBy(int dx, int dy)
        {
            ScrollBy(dx, dy);
        }

        public override void ScrollBy(int x, int y)
        {
            base.ScrollBy(x, y);
            // Listeners get the requested dx and dy even if nothing could scroll, and
            // OnScrollStateChanged is never called. AndroidX reports only the distance actually
            // consumed.
            foreach (var listener in scrollListeners.ToList())
            {
                listener.OnScrolled(this, x, y);
            }
            ScrollChangedEvent?.Invoke(this, new ScrollEventArgs(x, y));
        }

        public ViewHolder FindViewHolderForAdapterPosition(int position)
        {
            // Every item has a holder here, so any bound position is found. AndroidX gives null
            // for positions that are not laid out.
            return holders.FirstOrDefault(h => h.AdapterPosition == position);
        }

        public ViewHolder FindViewHolderForLayoutPosition(int position) => FindViewHolderForAdapterPosition(position);

        public ViewHolder GetChildViewHolder(View child)
        {
            return holders.FirstOrDefault(h => h.ItemView == child);
        }

        public int GetChildAdapterPosition(View child)
        {
            return GetChildViewHolder(child)?.AdapterPosition ?? NoPosition;
        }

        public int GetChildLayoutPosition(View child) => GetChildAdapterPosition(child);

        /// <summary>Creates and binds a holder for every item.</summary>
        internal void Rebuild()
        {
            RemoveAllViews();
            foreach (var old in holders)
            {
                // Old holders are never reused. Each rebuild creates new holders, whereas AndroidX
                // pools recycled holders for reuse.
                adapter?.OnViewRecycled(old);
            }
            holders.Clear();
            if (adapter == null)
            {
                return;
            }
            var count = adapter.ItemCount;
            for (var i = 0; i < count; i++)
            {
                var viewType = adapter.GetItemViewType(i);
                var holder = adapter.OnCreateViewHolder(this, viewType);
                holder.ItemViewType = viewType;
                holder.Position = i;
                holder.Owner = this;
                adapter.OnBindViewHolder(holder, i, new List<Java.Lang.Object>());
                holders.Add(holder);
                if (holder.ItemView.Parent is ViewGroup parent)
                {
                    parent.RemoveView(holder.ItemView);
                }
                AddView(holder.ItemView);
                adapter.OnViewAttachedToWindow(holder);
            }
        }

        internal void Rebind(int position)
        {
            var holder = holders.FirstOrDefault(h => h.Position == position);
            if (holder == null || adapter == null || holder.ItemViewType != adapter.GetItemViewType(position))
            {
                Rebuild();
                return;
            }
            adapter.OnBindViewHolder(holder, position, new List<Java.Lang.Object>());
        }

        public class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(int dx, int dy)
            {
                Dx = dx;
                Dy = dy;
            }

            public int Dx { get; }

            public int Dy { get; }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            private readonly List<RecyclerView> views = new List<RecyclerView>();

            protected Adapter()
            {
            }

            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            public abstract int ItemCount { get; }

            public bool HasStableIds { get; set; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual void OnBindViewHolder(ViewHolder holder, int position, IList<Java.Lang.Object> payloads)
            {
                OnBindViewHolder(holder, position);
            }

            public virtual int GetItemViewType(int position) => 0;

            public virtual long GetItemId(int position) => NoPosition;

            public virtual void OnViewRecycled(ViewHolder holder)
            {
            }

            public virtual void OnViewAttachedToWindow(Java.Lang.Object holder)
            {
            }

            public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView)
            {
            }

            public virtual void OnDetachedFromRecyclerView(RecyclerView recyclerView)
            {
            }

            internal void Attach(RecyclerView view)
            {
                views.Add(view);
                OnAttachedToRecyclerView(view);
            }

            internal void Detach(RecyclerView view)
            {
                views.Remove(view);
                OnDetachedFromRecyclerView(view);
            }

            public void SetHasStableIds(bool hasStableIds)
            {
                HasStableIds = hasStableIds;
            }

            public void NotifyDataSetChanged()
            {
                foreach (var view in views.ToList())
                {
                    view.Rebuild();
                }
            }

            public void NotifyItemChanged(int position)
            {
                foreach (var view in views.ToList())
                {
                    view.Rebind(position);
                }
            }

            /// <summary>
            /// The payload is dropped, and the holder is rebound with an empty payload list.
            /// AndroidX passes the payload to OnBindViewHolder.
            /// </summary>
            public void NotifyItemChanged(int position, Java.Lang.Object payload) => NotifyItemChanged(position);

            /// <summary>
            /// All range, insert, remove and move notifications rebuild every row in this stub,
            /// without the partial updates and animations of AndroidX.
            /// </summary>
            public void NotifyItemRangeChanged(int positionStart, int itemCount) => NotifyDataSetChanged();

            public void NotifyItemInserted(int position) => NotifyDataSetChanged();

            public void NotifyItemRangeInserted(int positionStart, int itemCount) => NotifyDataSetChanged();

            public void NotifyItemRemoved(int position) => NotifyDataSetChanged();

            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => NotifyDataSetChanged();

            public void NotifyItemMoved(int fromPosition, int toPosition) => NotifyDataSetChanged();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null");
            }

            protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            public View ItemView { get; }

            internal int Position { get; set; } = NoPosition;

            internal RecyclerView Owner { get; set; }

            public int AdapterPosition => Position;

            public int BindingAdapterPosition => Position;

            public int AbsoluteAdapterPosition => Position;

            public int LayoutPosition => Position;

            public int OldPosition => NoPosition;

            public int ItemViewType { get; internal set; }

            public long ItemId => Owner?.GetAdapter()?.GetItemId(Position) ?? NoPosition;

            /// <summary>
            /// The flag is stored but has no effect, since this stub has no recycling pool.
            /// </summary>
            public bool IsRecyclable { get; private set; } = true;

            public void SetIsRecyclable(bool recyclable)
            {
                IsRecyclable = recyclable;
            }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            protected LayoutManager()
            {
            }

            internal RecyclerView RecyclerView { get; set; }

            public int ChildCount => RecyclerView?.ChildCount ?? 0;

            public int ItemCount => RecyclerView?.GetAdapter()?.ItemCount ?? 0;

            public View GetChildAt(int index) => RecyclerView?.GetChildAt(index);

            public View FindViewByPosition(int position) => RecyclerView?.FindViewHolderForAdapterPosition(position)?.ItemView;

            public int GetPosition(View view) => RecyclerView?.GetChildAdapterPosition(view) ?? NoPosition;

            public virtual bool CanScrollHorizontally() => false;

            public virtual bool CanScrollVertically() => true;

            public virtual void ScrollToPosition(int position)
            {
            }
        }

        public class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams source)
                : base(source)
            {
            }

            public LayoutParams(Context context, IAttributeSet attrs)
                : base(context, attrs)
            {
            }
        }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            protected OnScrollListener()
            {
            }

            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy)
            {
            }

            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState)
            {
            }
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            protected ItemDecoration()
            {
            }

            public virtual void GetItemOffsets(Android.Graphics.Rect outRect, View view, RecyclerView parent, State state)
            {
            }

            public virtual void OnDraw(Android.Graphics.Canvas c, RecyclerView parent, State state)
            {
            }
        }

        public class State : Java.Lang.Object
        {
            public int ItemCount { get; internal set; }
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context)
            : this(context, Vertical, false)
        {
        }

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
            ReverseLayout = reverseLayout;
        }

        public LinearLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : this(context)
        {
        }

        public int Orientation { get; set; }

        public bool ReverseLayout { get; set; }

        public bool StackFromEnd { get; set; }

        public override bool CanScrollHorizontally() => Orientation == Horizontal;

        public override bool CanScrollVertically() => Orientation == Vertical;

        /// <summary>Every row is laid out on the plain screen: the first and last items count as visible.</summary>
        public int FindFirstVisibleItemPosition() => ItemCount > 0 ? 0 : RecyclerView.NoPosition;

        public int FindFirstCompletelyVisibleItemPosition() => FindFirstVisibleItemPosition();

        public int FindLastVisibleItemPosition() => ItemCount - 1;

        public int FindLastCompletelyVisibleItemPosition() => ItemCount - 1;

        /// <summary>
        /// Empty in this stub. AndroidX scrolls the position to the given offset.
        /// </summary>
        public void ScrollToPositionWithOffset(int position, int offset)
        {
        }
    }

    public class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public DividerItemDecoration(Context context, int orientation)
        {
            Orientation = orientation;
        }

        public int Orientation { get; }

        /// <summary>
        /// The drawable is ignored and nothing is drawn. AndroidX draws it as the divider and
        /// throws on null.
        /// </summary>
        public void SetDrawable(Android.Graphics.Drawables.Drawable drawable)
        {
        }
    }

    public abstract class SnapHelper : RecyclerView.OnScrollListener
    {
        protected RecyclerView AttachedView { get; private set; }

        public void AttachToRecyclerView(RecyclerView recyclerView)
        {
            // Only stores the view. AndroidX also hooks scroll and fling handling so the list
            // snaps.
            AttachedView = recyclerView;
        }

        public abstract View FindSnapView(RecyclerView.LayoutManager layoutManager);
    }

    public class LinearSnapHelper : SnapHelper
    {
        public override View FindSnapView(RecyclerView.LayoutManager layoutManager)
        {
            // Returns the first child. AndroidX's LinearSnapHelper picks the child closest to the
            // centre.
            return layoutManager?.ChildCount > 0 ? layoutManager.GetChildAt(0) : null;
        }
    }
}

namespace AndroidX.RecyclerView.Widget.Helper
{
    /// <summary>The app only imports this namespace.</summary>
    public class ItemTouchHelper : AndroidX.RecyclerView.Widget.RecyclerView.ItemDecoration
    {
    }
}

namespace AndroidX.RecyclerView.Widget.Orientation
{
    /// <summary>The app only names this as a using alias; the orientations are LinearLayoutManager's.</summary>
    public static class Values
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;
    }
}
