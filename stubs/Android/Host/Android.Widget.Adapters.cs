// Stands in for Mono.Android's Android.Widget adapters and adapter views: ListView and Spinner ask
// their adapter for every row (create + bind) when it is set or notified, so the host shows them.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Host;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// Adapters tell views about changes through the internal Changed event, which
    /// DataSetObserverImpl subscribes to when an adapter is set. AbsListView then rebuilds every
    /// row on the main loop. AbsSpinner holds only the selected row and posts its selection event.
    /// </summary>
    public interface IAdapter : IJavaObject
    {
        int Count { get; }

        bool HasStableIds { get; }

        bool IsEmpty { get; }

        int ViewTypeCount { get; }

        Java.Lang.Object GetItem(int position);

        long GetItemId(int position);

        int GetItemViewType(int position);

        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter
    {
        bool AreAllItemsEnabled();

        bool IsEnabled(int position);
    }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        internal event Action Changed;

        protected BaseAdapter()
        {
        }

        protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public abstract int Count { get; }

        public virtual bool HasStableIds => false;

        public virtual bool IsEmpty => Count == 0;

        public virtual int ViewTypeCount => 1;

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public virtual int GetItemViewType(int position) => 0;

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return GetView(position, convertView, parent);
        }

        public virtual bool AreAllItemsEnabled() => true;

        public virtual bool IsEnabled(int position) => true;

        public virtual void NotifyDataSetChanged()
        {
            Changed?.Invoke();
        }

        public virtual void NotifyDataSetInvalidated()
        {
            Changed?.Invoke();
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        protected BaseAdapter()
        {
        }

        protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position)
        {
            var item = this[position];
            return item as Java.Lang.Object ?? Android.OS.Bundle.ToJava(item);
        }
    }

    /// <summary>Rows show item.ToString() in the row layout's text view (framework layouts become a plain TextView).</summary>
    public class ArrayAdapter : BaseAdapter
    {
        private readonly Context context;
        private readonly int resource;
        private readonly int textViewResourceId;
        private int dropDownResource;
        protected readonly List<object> Objects;

        public ArrayAdapter(Context context, int resource)
            : this(context, resource, 0, new List<object>())
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId)
            : this(context, resource, textViewResourceId, new List<object>())
        {
        }

        protected ArrayAdapter(Context context, int resource, int textViewResourceId, IEnumerable<object> objects)
        {
            this.context = context;
            this.resource = resource;
            this.textViewResourceId = textViewResourceId;
            dropDownResource = resource;
            Objects = objects.ToList();
        }

        public Context Context => context;

        public override int Count => Objects.Count;

        public bool NotifyOnChange { get; set; } = true;

        public override Java.Lang.Object GetItem(int position) => Android.OS.Bundle.ToJava(Objects[position]);

        public override long GetItemId(int position) => position;

        public void SetDropDownViewResource(int resource)
        {
            dropDownResource = resource;
        }

        protected void AddObject(object item)
        {
            Objects.Add(item);
            if (NotifyOnChange)
            {
                NotifyDataSetChanged();
            }
        }

        public void Clear()
        {
            Objects.Clear();
            if (NotifyOnChange)
            {
                NotifyDataSetChanged();
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return Row(position, convertView, parent, resource);
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return Row(position, convertView, parent, dropDownResource);
        }

        private View Row(int position, View convertView, ViewGroup parent, int layout)
        {
            var view = convertView;
            if (view == null)
            {
                view = AppResources.NameOf("Layout", layout) != null
                    ? LayoutInflater.From(context).Inflate(layout, parent, false)
                    : new TextView(context);
            }
            var text = textViewResourceId == 0 ? view as TextView : view.FindViewById<TextView>(textViewResourceId);
            // When the expected TextView is missing, this stub falls back to the first TextView
            // among the row's descendants, or leaves the row unchanged. Android's ArrayAdapter
            // throws IllegalStateException in that case.
            if (text == null)
            {
                text = view.Descendants().OfType<TextView>().FirstOrDefault();
            }
            if (text != null)
            {
                text.Text = Convert.ToString(Objects[position], System.Globalization.CultureInfo.CurrentCulture);
            }
            return view;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int resource)
            : base(context, resource, 0, new List<object>())
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId)
            : base(context, resource, textViewResourceId, new List<object>())
        {
        }

        public ArrayAdapter(Context context, int resource, IList<T> objects)
            : base(context, resource, 0, objects.Cast<object>())
        {
        }

        public ArrayAdapter(Context context, int resource, T[] objects)
            : base(context, resource, 0, objects.Cast<object>())
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects)
            : base(context, resource, textViewResourceId, objects.Cast<object>())
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId, T[] objects)
            : base(context, resource, textViewResourceId, objects.Cast<object>())
        {
        }

        public new T GetItem(int position) => (T)Objects[position];

        public int GetPosition(T item) => Objects.IndexOf(item);

        public void Add(T item) => AddObject(item);

        public void AddAll(ICollection<T> items)
        {
            foreach (var item in items)
            {
                Objects.Add(item);
            }
            if (NotifyOnChange)
            {
                NotifyDataSetChanged();
            }
        }

        public void Insert(T item, int index)
        {
            Objects.Insert(index, item);
            if (NotifyOnChange)
            {
                NotifyDataSetChanged();
            }
        }

        public void Remove(T item)
        {
            Objects.Remove(item);
            if (NotifyOnChange)
            {
                NotifyDataSetChanged();
            }
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;

        private IOnItemClickListener itemClickListener;

        protected AdapterView(Context context)
            : base(context)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        internal abstract IAdapter RawAdapter { get; }

        public IOnItemSelectedListener OnItemSelectedListener { get; set; }

        public IOnItemClickListener OnItemClickListener
        {
            get => itemClickListener;
            set => itemClickListener = value;
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public int Count => RawAdapter?.Count ?? 0;

        public virtual int SelectedItemPosition { get; protected set; } = InvalidPosition;

        public long SelectedItemId => SelectedItemPosition < 0 || RawAdapter == null ? long.MinValue : RawAdapter.GetItemId(SelectedItemPosition);

        public Java.Lang.Object SelectedItem => SelectedItemPosition < 0 || RawAdapter == null || SelectedItemPosition >= RawAdapter.Count ? null : RawAdapter.GetItem(SelectedItemPosition);

        public View SelectedView => GetChildAt(0);

        public Java.Lang.Object GetItemAtPosition(int position) => RawAdapter?.GetItem(position);

        public View EmptyView { get; set; }

        public void SetOnItemClickListener(IOnItemClickListener listener)
        {
            itemClickListener = listener;
        }

        public void SetOnItemSelectedListener(IOnItemSelectedListener listener)
        {
            OnItemSelectedListener = listener;
        }

        /// <summary>A tap on row <paramref name="position"/>: raises ItemClick and the listener.</summary>
        public virtual bool PerformItemClick(View view, int position, long id)
        {
            var handled = false;
            if (itemClickListener != null)
            {
                itemClickListener.OnItemClick(this, view, position, id);
                handled = true;
            }
            if (ItemClick != null)
            {
                ItemClick(this, new ItemClickEventArgs(this, view, position, id));
                handled = true;
            }
            return handled;
        }

        internal void RaiseItemSelected(int position)
        {
            if (position < 0)
            {
                OnItemSelectedListener?.OnNothingSelected(this);
                return;
            }
            var view = GetChildAt(0);
            var id = RawAdapter?.GetItemId(position) ?? position;
            OnItemSelectedListener?.OnItemSelected(this, view, position, id);
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, view, position, id));
        }

        public interface IOnItemClickListener : IJavaObject
        {
            void OnItemClick(AdapterView parent, View view, int position, long id);
        }

        public interface IOnItemSelectedListener : IJavaObject
        {
            void OnItemSelected(AdapterView parent, View view, int position, long id);

            void OnNothingSelected(AdapterView parent);
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }

            public View View { get; }

            public int Position { get; }

            public long Id { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }

            public View View { get; }

            public int Position { get; }

            public long Id { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context context)
            : base(context)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public abstract T Adapter { get; set; }

        internal override IAdapter RawAdapter => Adapter;
    }

    /// <summary>
    /// A list whose rows are all built (GetView for every position) when the adapter is set; a
    /// notified change lays the rows out again once on the main loop, as a device does, each
    /// position getting its old row of the same view type to reuse.
    /// </summary>
    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        private IListAdapter adapter;
        private readonly DataSetObserverImpl observer;
        private readonly List<(View Row, int Type)> rows = new List<(View Row, int Type)>();
        private bool layoutRequested;

        protected AbsListView(Context context)
            : base(context)
        {
            observer = new DataSetObserverImpl(RequestRebuild);
        }

        protected AbsListView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            observer = new DataSetObserverImpl(RequestRebuild);
        }

        protected AbsListView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            observer = new DataSetObserverImpl(RequestRebuild);
        }

        protected AbsListView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            observer = new DataSetObserverImpl(RequestRebuild);
        }

        public override IListAdapter Adapter
        {
            get => adapter;
            set
            {
                observer.Follow(adapter, value);
                adapter = value;
                Rebuild();
            }
        }

        public event EventHandler<ScrollEventArgs> Scroll;

        public bool SmoothScrollbarEnabled { get; set; }

        /// <summary>
        /// This stub returns fixed values. Android reports the first and last rows actually on
        /// screen, and these change as the list scrolls.
        /// </summary>
        public int FirstVisiblePosition => 0;

        public int LastVisiblePosition => Count - 1;

        /// <summary>
        /// The body is empty in this stub. On Android, the list scrolls to the position.
        /// </summary>
        public void SmoothScrollToPosition(int position)
        {
        }

        /// <summary>
        /// In this stub, this only records the position. Android's ListView also scrolls so that
        /// the row is shown at the top.
        /// </summary>
        public void SetSelection(int position)
        {
            SelectedItemPosition = position;
        }

        private void RequestRebuild()
        {
            if (layoutRequested)
            {
                return;
            }
            layoutRequested = true;
            Post(() =>
            {
                layoutRequested = false;
                Rebuild(true);
            });
        }

        private void Rebuild(bool reuse = false)
        {
            var old = reuse ? rows.ToList() : new List<(View Row, int Type)>();
            rows.Clear();
            RemoveAllViews();
            if (adapter == null)
            {
                return;
            }
            var count = adapter.Count;
            for (var i = 0; i < count; i++)
            {
                var type = adapter.GetItemViewType(i);
                var row = adapter.GetView(i, i < old.Count && old[i].Type == type ? old[i].Row : null, this);
                if (row != null)
                {
                    rows.Add((row, type));
                    if (row.Parent is ViewGroup parent)
                    {
                        parent.RemoveView(row);
                    }
                    AddView(row);
                }
            }
            if (EmptyView != null)
            {
                EmptyView.Visibility = count == 0 ? ViewStates.Visible : ViewStates.Gone;
            }
            Scroll?.Invoke(this, new ScrollEventArgs(this, 0, count, count));
        }

        public class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
            {
                View = view;
                FirstVisibleItem = firstVisibleItem;
                VisibleItemCount = visibleItemCount;
                TotalItemCount = totalItemCount;
            }

            public AbsListView View { get; }

            public int FirstVisibleItem { get; }

            public int VisibleItemCount { get; }

            public int TotalItemCount { get; }
        }
    }

    /// <summary>Follows an adapter's NotifyDataSetChanged.</summary>
    internal sealed class DataSetObserverImpl
    {
        private readonly Action onChanged;

        public DataSetObserverImpl(Action onChanged)
        {
            this.onChanged = onChanged;
        }

        public void Follow(IAdapter oldAdapter, IAdapter newAdapter)
        {
            if (oldAdapter is BaseAdapter oldBase)
            {
                oldBase.Changed -= onChanged;
            }
            if (newAdapter is BaseAdapter newBase)
            {
                newBase.Changed += onChanged;
            }
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context)
            : base(context)
        {
        }

        public ListView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ListView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected ListView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// This value is only stored; this stub draws no dividers, unlike Android's ListView.
        /// </summary>
        public int DividerHeight { get; set; }

        public Android.Graphics.Drawables.Drawable Divider { get; set; }

        /// <summary>
        /// Here, headers and footers are plain children. Rebuild's RemoveAllViews drops them when
        /// the adapter is set or notified. Android wraps the adapter instead, so headers and
        /// footers take list positions and stay in place.
        /// </summary>
        public void AddHeaderView(View v)
        {
            AddView(v, 0);
        }

        public void AddFooterView(View v)
        {
            AddView(v);
        }
    }

    /// <summary>Shows the selected row; ItemSelected is raised after layout when the adapter is set and when the selection changes.</summary>
    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        private ISpinnerAdapter adapter;
        private readonly DataSetObserverImpl observer;
        private int reportedPosition = InvalidPosition;

        protected AbsSpinner(Context context)
            : base(context)
        {
            observer = new DataSetObserverImpl(OnDataChanged);
        }

        protected AbsSpinner(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            observer = new DataSetObserverImpl(OnDataChanged);
        }

        protected AbsSpinner(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            observer = new DataSetObserverImpl(OnDataChanged);
        }

        protected AbsSpinner(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            observer = new DataSetObserverImpl(OnDataChanged);
        }

        public override ISpinnerAdapter Adapter
        {
            get => adapter;
            set
            {
                observer.Follow(adapter, value);
                adapter = value;
                reportedPosition = InvalidPosition;
                SelectedItemPosition = adapter != null && adapter.Count > 0 ? 0 : InvalidPosition;
                OnDataChanged();
            }
        }

        /// <summary>Every row of the drop-down, as the host lists them (built on demand).</summary>
        public IEnumerable<View> DropDownRows()
        {
            for (var i = 0; i < (adapter?.Count ?? 0); i++)
            {
                yield return adapter.GetDropDownView(i, null, this);
            }
        }

        public void SetSelection(int position)
        {
            SetSelection(position, false);
        }

        public virtual void SetSelection(int position, bool animate)
        {
            if (adapter == null || position < 0 || position >= adapter.Count)
            {
                return;
            }
            SelectedItemPosition = position;
            ShowSelected();
            ScheduleSelectionEvent();
        }

        private void OnDataChanged()
        {
            if (adapter != null && SelectedItemPosition >= adapter.Count)
            {
                SelectedItemPosition = adapter.Count > 0 ? 0 : InvalidPosition;
            }
            if (adapter != null && SelectedItemPosition < 0 && adapter.Count > 0)
            {
                SelectedItemPosition = 0;
            }
            ShowSelected();
            ScheduleSelectionEvent();
        }

        private void ShowSelected()
        {
            RemoveAllViews();
            if (adapter != null && SelectedItemPosition >= 0 && SelectedItemPosition < adapter.Count)
            {
                var view = adapter.GetView(SelectedItemPosition, null, this);
                if (view != null)
                {
                    if (view.Parent is ViewGroup parent)
                    {
                        parent.RemoveView(view);
                    }
                    AddView(view);
                }
            }
        }

        private void ScheduleSelectionEvent()
        {
            MainLoop.Instance.Post(() =>
            {
                // A hidden spinner is not laid out, so, as on the device, its selection is reported once it is shown.
                if (IsAttachedToWindow && !IsShown)
                {
                    void OnShown()
                    {
                        BecameVisible -= OnShown;
                        if (IsAttachedToWindow)
                        {
                            ScheduleSelectionEvent();
                        }
                    }
                    BecameVisible += OnShown;
                    return;
                }
                if (SelectedItemPosition != reportedPosition)
                {
                    reportedPosition = SelectedItemPosition;
                    RaiseItemSelected(SelectedItemPosition);
                }
            }, 0, this, observer);
        }
    }

    public class Spinner : AbsSpinner
    {
        public Spinner(Context context)
            : base(context)
        {
        }

        public Spinner(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public Spinner(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        /// <summary>
        /// This stub ignores the mode. Android uses it to choose between a dialog and a drop-down
        /// popup.
        /// </summary>
        public Spinner(Context context, SpinnerMode mode)
            : base(context)
        {
        }

        protected Spinner(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public int DropDownHorizontalOffset { get; set; }

        public int DropDownVerticalOffset { get; set; }

        public int DropDownWidth { get; set; }

        public string Prompt { get; set; }

        /// <summary>
        /// The body is empty in this stub. On Android, this sets the popup's background.
        /// </summary>
        public void SetPopupBackgroundResource(int resId)
        {
        }

        public bool PerformClick(int position)
        {
            SetSelection(position);
            return true;
        }
    }
}
