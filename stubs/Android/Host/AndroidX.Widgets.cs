// Stands in for AndroidX.ViewPager, AndroidX.ViewPager2, AndroidX.DrawerLayout,
// AndroidX.SwipeRefreshLayout, AndroidX.CardView and AndroidX.CoordinatorLayout: pagers build every
// page from their adapter when it is set or notified; the other layouts keep their state.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Host;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionNone = -2;
        public const int PositionUnchanged = -1;

        internal event Action Changed;

        protected PagerAdapter()
        {
        }

        protected PagerAdapter(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public abstract int Count { get; }

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            throw new Java.Lang.UnsupportedOperationException("Required method instantiateItem was not overridden");
        }

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            throw new Java.Lang.UnsupportedOperationException("Required method destroyItem was not overridden");
        }

        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);

        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;

        public virtual float GetPageWidth(int position) => 1f;

        public virtual void StartUpdate(ViewGroup container)
        {
        }

        public virtual void FinishUpdate(ViewGroup container)
        {
        }

        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
        }

        public virtual void NotifyDataSetChanged()
        {
            Changed?.Invoke();
        }
    }

    /// <summary>Every page is instantiated; only the current one is visible.</summary>
    public class ViewPager : ViewGroup
    {
        private PagerAdapter adapter;
        private readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();
        private readonly List<Java.Lang.Object> pages = new List<Java.Lang.Object>();
        private int currentItem;

        public ViewPager(Context context)
            : base(context)
        {
        }

        public ViewPager(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected ViewPager(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                {
                    adapter.Changed -= Rebuild;
                    // The pages of the adapter set before go with it.
                    DestroyPages(adapter);
                }
                adapter = value;
                if (adapter != null)
                {
                    adapter.Changed += Rebuild;
                }
                currentItem = 0;
                // Every page is instantiated at once, whereas AndroidX keeps only the current page
                // and OffscreenPageLimit pages on each side.
                Rebuild();
            }
        }

        /// <summary>
        /// Stored only. Every page exists regardless of this limit in this stub.
        /// </summary>
        public int OffscreenPageLimit { get; set; } = 1;

        /// <summary>
        /// Stored only. Pages are never laid out side by side here, so no margin is applied.
        /// </summary>
        public int PageMargin { get; set; }

        public int CurrentItem
        {
            get => currentItem;
            set => SetCurrentItem(value, true);
        }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => listeners.Add(listener);

        public void RemoveOnPageChangeListener(IOnPageChangeListener listener) => listeners.Remove(listener);

        public void ClearOnPageChangeListeners() => listeners.Clear();

        /// <summary>
        /// smoothScroll is ignored and OnPageScrolled and OnPageScrollStateChanged are never
        /// raised. AndroidX scrolls and reports those callbacks.
        /// </summary>
        public virtual void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.Count == 0)
            {
                return;
            }
            item = Math.Max(0, Math.Min(adapter.Count - 1, item));
            if (item == currentItem)
            {
                return;
            }
            currentItem = item;
            if (item < pages.Count)
            {
                adapter.SetPrimaryItem(this, item, pages[item]);
            }
            ShowCurrent();
            foreach (var listener in listeners.ToList())
            {
                listener.OnPageSelected(item);
            }
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }

        public void SetCurrentItem(int item)
        {
            SetCurrentItem(item, true);
        }

        /// <summary>
        /// The adapter destroys each page (a page's view leaves the pager as its DestroyItem says;
        /// views that are the pager's own children stay).
        /// </summary>
        private void DestroyPages(PagerAdapter owner)
        {
            owner.StartUpdate(this);
            for (var i = 0; i < pages.Count; i++)
            {
                owner.DestroyItem(this, i, pages[i]);
            }
            owner.FinishUpdate(this);
            pages.Clear();
        }

        private void Rebuild()
        {
            if (adapter == null)
            {
                return;
            }
            DestroyPages(adapter);
            adapter.StartUpdate(this);
            for (var i = 0; i < adapter.Count; i++)
            {
                pages.Add(adapter.InstantiateItem(this, i));
            }
            if (currentItem >= adapter.Count)
            {
                currentItem = Math.Max(0, adapter.Count - 1);
            }
            if (currentItem < pages.Count)
            {
                adapter.SetPrimaryItem(this, currentItem, pages[currentItem]);
            }
            adapter.FinishUpdate(this);
            ShowCurrent();
        }

        private void ShowCurrent()
        {
            for (var i = 0; i < ChildCount; i++)
            {
                var child = GetChildAt(i);
                var page = pages.FindIndex(p => adapter.IsViewFromObject(child, p));
                // Pages are hidden with Gone instead of being placed side by side as in AndroidX.
                // A child that matches no page gets index -1 and is hidden as well, which AndroidX
                // does not do to decor children.
                child.Visibility = page == currentItem ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public interface IOnPageChangeListener : IJavaObject
        {
            void OnPageScrollStateChanged(int state);

            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);

            void OnPageSelected(int position);
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }
    }
}

namespace AndroidX.ViewPager2.Widget
{
    /// <summary>A pager over a recycler adapter: every page is created and bound; only the current one is visible.</summary>
    public class ViewPager2 : ViewGroup
    {
        public const int OrientationHorizontal = 0;
        public const int OrientationVertical = 1;
        public const int OffscreenPageLimitDefault = -1;

        private readonly AndroidX.RecyclerView.Widget.RecyclerView recycler;
        private readonly List<OnPageChangeCallback> callbacks = new List<OnPageChangeCallback>();
        private int currentItem;

        public ViewPager2(Context context)
            : base(context)
        {
            recycler = new AndroidX.RecyclerView.Widget.RecyclerView(context);
            AddView(recycler);
            // ShowCurrent runs on each added row, so rows bound after an adapter change are hidden
            // or shown at once.
            recycler.ChildViewAdded += (s, e) => ShowCurrent();
        }

        public ViewPager2(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            recycler = new AndroidX.RecyclerView.Widget.RecyclerView(context);
            AddView(recycler);
            recycler.ChildViewAdded += (s, e) => ShowCurrent();
        }

        protected ViewPager2(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public AndroidX.RecyclerView.Widget.RecyclerView.Adapter Adapter
        {
            get => recycler.GetAdapter();
            set
            {
                currentItem = 0;
                if (value is AndroidX.ViewPager2.Adapter.FragmentStateAdapter fragments)
                {
                    fragments.Pager = this;
                }
                recycler.SetAdapter(value);
                ShowCurrent();
            }
        }

        /// <summary>
        /// Orientation, OffscreenPageLimit and UserInputEnabled are stored only and change nothing
        /// in this stub.
        /// </summary>
        public int Orientation { get; set; }

        public int OffscreenPageLimit { get; set; } = OffscreenPageLimitDefault;

        public bool UserInputEnabled { get; set; } = true;

        public int CurrentItem
        {
            get => currentItem;
            set => SetCurrentItem(value, true);
        }

        internal AndroidX.RecyclerView.Widget.RecyclerView Recycler => recycler;

        public void RegisterOnPageChangeCallback(OnPageChangeCallback callback) => callbacks.Add(callback);

        public void UnregisterOnPageChangeCallback(OnPageChangeCallback callback) => callbacks.Remove(callback);

        /// <summary>
        /// As in the ViewPager stub, smoothScroll is ignored and only OnPageSelected is raised,
        /// never the scroll callbacks AndroidX sends.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            var count = Adapter?.ItemCount ?? 0;
            if (count == 0)
            {
                return;
            }
            item = Math.Max(0, Math.Min(count - 1, item));
            if (item == currentItem)
            {
                return;
            }
            currentItem = item;
            ShowCurrent();
            foreach (var callback in callbacks.ToList())
            {
                callback.OnPageSelected(item);
            }
        }

        public void SetCurrentItem(int item)
        {
            SetCurrentItem(item, true);
        }

        private void ShowCurrent()
        {
            for (var i = 0; i < recycler.ChildCount; i++)
            {
                // The child index stands for the item position. This holds because the recycler
                // adds one row per item in item order.
                recycler.GetChildAt(i).Visibility = i == currentItem ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public abstract class OnPageChangeCallback : Java.Lang.Object
        {
            protected OnPageChangeCallback()
            {
            }

            public virtual void OnPageScrollStateChanged(int state)
            {
            }

            public virtual void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
            {
            }

            public virtual void OnPageSelected(int position)
            {
            }
        }
    }
}

namespace AndroidX.ViewPager2.Adapter
{
    /// <summary>Each page is a fragment created by CreateFragment and added to the page's frame.</summary>
    public abstract class FragmentStateAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        private readonly AndroidX.Fragment.App.FragmentManager manager;
        /// <summary>
        /// Fragments stay cached by id forever in this stub. AndroidX removes fragments whose ids
        /// ContainsItem rejects and saves their state.
        /// </summary>
        private readonly Dictionary<long, AndroidX.Fragment.App.Fragment> fragments = new Dictionary<long, AndroidX.Fragment.App.Fragment>();
        /// <summary>
        /// Container ids come from one static counter shared by all adapters, so each new frame
        /// gets a new id.
        /// </summary>
        private static int nextFrameId = 0x7f7f_0000;

        protected FragmentStateAdapter(AndroidX.Fragment.App.FragmentActivity fragmentActivity)
        {
            manager = fragmentActivity.SupportFragmentManager;
        }

        protected FragmentStateAdapter(AndroidX.Fragment.App.Fragment fragment)
        {
            manager = fragment.ChildFragmentManager;
        }

        protected FragmentStateAdapter(AndroidX.Fragment.App.FragmentManager fragmentManager, AndroidX.Lifecycle.Lifecycle lifecycle)
        {
            // The lifecycle argument is ignored in this stub.
            manager = fragmentManager;
        }

        internal AndroidX.ViewPager2.Widget.ViewPager2 Pager { get; set; }

        public abstract AndroidX.Fragment.App.Fragment CreateFragment(int position);

        public override long GetItemId(int position) => position;

        public virtual bool ContainsItem(long itemId) => itemId >= 0 && itemId < ItemCount;

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var frame = new FrameLayout(parent.Context) { Id = ++nextFrameId };
            return new FragmentViewHolder(frame);
        }

        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            var frame = (FrameLayout)holder.ItemView;
            var id = GetItemId(position);
            if (!fragments.TryGetValue(id, out var fragment))
            {
                fragment = CreateFragment(position);
                fragments[id] = fragment;
            }
            if (fragment.IsAdded)
            {
                // On a rebind the cached fragment is removed and added again into the new frame.
                manager.BeginTransaction().Remove(fragment).CommitNowAllowingStateLoss();
            }
            manager.AddWithContainer(fragment, frame, "f" + id);
        }

        private sealed class FragmentViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
        {
            public FragmentViewHolder(View itemView)
                : base(itemView)
            {
            }
        }
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    /// <summary>A drawer layout: the drawer child (layout_gravity start/left/end) shows only while open.</summary>
    public class DrawerLayout : ViewGroup
    {
        private bool open;

        public DrawerLayout(Context context)
            : base(context)
        {
        }

        public DrawerLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public DrawerLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected DrawerLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public int DrawerLockMode { get; private set; }

        public void SetDrawerLockMode(int lockMode)
        {
            DrawerLockMode = lockMode;
        }

        /// <summary>
        /// Ignored. No scrim is drawn in this stub.
        /// </summary>
        public void SetScrimColor(Color color)
        {
        }

        /// <summary>
        /// The drawer is taken to be the last child when there are two or more. AndroidX finds
        /// drawers by their layout_gravity instead.
        /// </summary>
        private View Drawer => ChildCount > 1 ? GetChildAt(ChildCount - 1) : null;

        public override void AddView(View child, int index, LayoutParams @params)
        {
            base.AddView(child, index, @params);
            if (Drawer == child && !open)
            {
                child.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Gravity and view arguments are ignored, and one open flag stands for every drawer,
        /// unlike AndroidX, which tracks each drawer separately.
        /// </summary>
        public bool IsDrawerOpen(int gravity) => open;

        public bool IsDrawerOpen(View drawer) => open;

        public bool IsDrawerVisible(int gravity) => open;

        public void OpenDrawer(int gravity)
        {
            SetOpen(true);
        }

        public void OpenDrawer(View drawer)
        {
            SetOpen(true);
        }

        public void CloseDrawer(int gravity)
        {
            SetOpen(false);
        }

        public void CloseDrawer(View drawer)
        {
            SetOpen(false);
        }

        public void CloseDrawers()
        {
            SetOpen(false);
        }

        private void SetOpen(bool value)
        {
            if (open == value)
            {
                return;
            }
            open = value;
            var drawer = Drawer;
            if (drawer != null)
            {
                drawer.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        }
    }
}

namespace AndroidX.SwipeRefreshLayout.Widget
{
    /// <summary>Pull to refresh: the host's Click on it (or PerformRefresh) raises Refresh as a pull would.</summary>
    public class SwipeRefreshLayout : ViewGroup, IHostDescribed
    {
        private IOnRefreshListener listener;

        public SwipeRefreshLayout(Context context)
            : base(context)
        {
        }

        public SwipeRefreshLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected SwipeRefreshLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public bool Refreshing { get; set; }

        public string HostDescription => Refreshing ? "(refreshing)" : null;

        public event EventHandler Refresh;

        public void SetOnRefreshListener(IOnRefreshListener value)
        {
            listener = value;
        }

        /// <summary>
        /// The colour and offset setters below are ignored because no spinner is drawn in this
        /// stub.
        /// </summary>
        public void SetColorSchemeColors(params int[] colors)
        {
        }

        public void SetColorSchemeResources(params int[] colorResIds)
        {
        }

        public void SetProgressBackgroundColorSchemeColor(int color)
        {
        }

        public void SetProgressViewOffset(bool scale, int start, int end)
        {
        }

        /// <summary>A pull by the user: shows the spinner and raises Refresh.</summary>
        public void PerformRefresh()
        {
            if (!Enabled)
            {
                return;
            }
            Refreshing = true;
            listener?.OnRefresh();
            Refresh?.Invoke(this, EventArgs.Empty);
        }

        public override bool PerformClick()
        {
            PerformRefresh();
            return true;
        }

        public interface IOnRefreshListener : IJavaObject
        {
            void OnRefresh();
        }
    }
}

namespace AndroidX.CardView.Widget
{
    public class CardView : FrameLayout
    {
        public CardView(Context context)
            : base(context)
        {
        }

        public CardView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public CardView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected CardView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public float Radius { get; set; }

        public float CardElevation { get; set; }

        public bool PreventCornerOverlap { get; set; } = true;

        public bool UseCompatPadding { get; set; }

        public Android.Content.Res.ColorStateList CardBackgroundColor { get; private set; }

        public void SetCardBackgroundColor(int color)
        {
            CardBackgroundColor = Android.Content.Res.ColorStateList.ValueOf(color);
        }

        public void SetCardBackgroundColor(Color color)
        {
            CardBackgroundColor = Android.Content.Res.ColorStateList.ValueOf(color);
        }

        public void SetCardBackgroundColor(Android.Content.Res.ColorStateList color)
        {
            CardBackgroundColor = color;
        }

        public void SetContentPadding(int left, int top, int right, int bottom)
        {
            SetPadding(left, top, right, bottom);
        }
    }
}

namespace AndroidX.CoordinatorLayout.Widget
{
    public class CoordinatorLayout : ViewGroup
    {
        public CoordinatorLayout(Context context)
            : base(context)
        {
        }

        public CoordinatorLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public CoordinatorLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected CoordinatorLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams source)
                : base(source)
            {
            }

            public int Gravity { get; set; }
        }
    }
}
