using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Util;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Garmero.Core;
using Garmero.Droid.Components.Pagination.RecyclerViews;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Components.EditTexts.SearchView
{
    /// <summary>
    /// Field that opens a search over ParentView when tapped: a search box and the list of results
    /// the subclass fetches for the typed text, page by page. Picking a result calls
    /// OnItemSelected and closes the search; back also closes it.
    /// </summary>
    public abstract class BaseEditTextSearchView<T> : LinearLayout
    {
        private readonly TextView mErrorText;

        private LinearLayout mSearchLayout;
        private EditText mSearchText;
        private GarmeroRecyclerViewAdapter<T> mAdapter;
        private string mSearch;
        private bool mHasMore;
        private bool mIsFetching;

        /// <summary>
        /// The list adapter for the results; read once each time the search opens.
        /// </summary>
        protected abstract GarmeroRecyclerViewAdapter<T> Adapter { get; }

        /// <summary>
        /// One page of results for the search text, starting at offset; null when it failed.
        /// </summary>
        protected abstract Task<ObjectListModel<T>> Fetch(int offset, string search);

        public EditText EditText { get; }

        /// <summary>
        /// The area the search covers while open; its other children are hidden meanwhile.
        /// </summary>
        public FrameLayout ParentView { get; set; }

        public Action<T> OnItemSelected { get; set; }

        /// <summary>
        /// Draws a line between result rows.
        /// </summary>
        public bool ShowDividerLine { get; set; }

        public bool IsOpened => mSearchLayout != null;

        public string Text
        {
            get => EditText.Text;
            set => EditText.Text = value;
        }

        public string Hint
        {
            get => EditText.Hint;
            set => EditText.Hint = value;
        }

        /// <summary>
        /// Shown under the field; null or empty hides it.
        /// </summary>
        public string ErrorMessage
        {
            get => mErrorText.Text;
            set
            {
                mErrorText.Text = value;
                ViewVisibilityUtils.SetVisible(mErrorText, !string.IsNullOrEmpty(value));
            }
        }

        protected BaseEditTextSearchView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;

            EditText = new EditText(context);
            EditText.Click += (sender, e) => Open();
            // A tap anywhere on the field opens the search as well.
            Click += (sender, e) => Open();
            AddView(EditText);

            mErrorText = new TextView(context);
            mErrorText.SetTextColor(ColorUtils.WARNING);
            ViewVisibilityUtils.SetVisible(mErrorText, false);
            AddView(mErrorText);
        }

        /// <summary>
        /// True when an open search was closed (the back press is used up).
        /// </summary>
        public bool OnBackPressed()
        {
            if (!IsOpened)
            {
                return false;
            }

            Close();

            return true;
        }

        private void Open()
        {
            if (IsOpened || !Enabled || ParentView == null)
            {
                return;
            }

            mAdapter = Adapter;
            mAdapter.OnItemClicked = Select;
            mAdapter.OnFetchRequired = FetchNextPage;

            mSearchText = new EditText(Context) { Hint = Hint };
            mSearchText.AfterTextChanged += (sender, e) => Search(mSearchText.Text);

            var recyclerView = new RecyclerView(Context);
            recyclerView.Id = Resource.Id.search_view_recycler;
            recyclerView.SetLayoutManager(new LinearLayoutManager(Context));

            if (ShowDividerLine)
            {
                recyclerView.AddItemDecoration(new DividerItemDecoration(Context, DividerItemDecoration.Vertical));
            }

            recyclerView.SetAdapter(mAdapter);

            mSearchLayout = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            mSearchLayout.AddView(mSearchText);
            mSearchLayout.AddView(recyclerView);

            ViewVisibilityUtils.SetChildrenVisible(ParentView, false);
            ParentView.AddView(mSearchLayout);

            Keyboard.Show(mSearchText);

            Search(string.Empty);
        }

        private void Close()
        {
            ParentView.RemoveView(mSearchLayout);
            ViewVisibilityUtils.SetChildrenVisible(ParentView, true);
            Keyboard.Hide(mSearchText);

            mSearchLayout = null;
            mSearchText = null;
            mAdapter = null;
        }

        private void Select(T item)
        {
            ErrorMessage = null;
            OnItemSelected?.Invoke(item);

            Close();
        }

        private async void Search(string search)
        {
            mSearch = search;
            mHasMore = false;
            mAdapter.Clear();

            await LoadPage(0);
        }

        private async void FetchNextPage()
        {
            if (mHasMore && !mIsFetching)
            {
                await LoadPage(mAdapter.ItemCount);
            }
        }

        private async Task LoadPage(int offset)
        {
            var search = mSearch;
            var adapter = mAdapter;

            mIsFetching = true;
            var result = await Fetch(offset, search);
            mIsFetching = false;

            // The search was closed, or a newer text replaced this one, while the page loaded.
            if (adapter != mAdapter || search != mSearch || result == null)
            {
                return;
            }

            mHasMore = result.HasMore;
            adapter.AddRange(result.Data ?? new List<T>());
        }
    }
}
