/*
 * Shows a list picker whose adapter comes from a subclass, with an optional title and an optional
 * debounced search field. A caller opens it through Start, which passes the title and search flag
 * in the intent and then stores the selection callback on the created activity. Tapping an item
 * calls that callback and closes the picker with a fade, and the back button also closes it. The
 * not-found text follows the adapter's empty state through its OnDataChanged delegate.
 */
using System;
using Android.App;
using Android.OS;
using Android.Text;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Garmero.Core;
using Garmero.Droid.Components.Pagination.RecyclerViews;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Components.Pickers
{
    [Activity(Theme = "@style/Theme.AppCompat.Translucent")]
    public abstract class CrossSelectActivity<T> : BaseCompatActivity
    {
        protected const string TITLE_PARAM = "title";
        protected const string SEARCH_ENABLED_PARAM = "searchEnabled";
        
        protected GarmeroRecyclerViewAdapter<T> mAdapter;
        protected Action<string> mOnSearchChanged;
        
        private Action<T> mOnItemClicked;
        private TextView mNotFoundText;

        protected abstract GarmeroRecyclerViewAdapter<T> GetAdapter();

        protected override int LayoutResource => Resource.Layout.cross_select_layout;
        
        protected virtual string NotFoundText { get; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenWithFadeIn(this);

            mAdapter = GetAdapter();
            // On every data change, the not-found text is shown when the adapter is empty and
            // hidden otherwise.
            mAdapter.OnDataChanged = () => mNotFoundText.SetVisible(mAdapter.IsEmpty);
            mAdapter.OnItemClicked = item =>
            {
                mOnItemClicked?.Invoke(item);
                CloseActivity();
            };
            
            var recyclerView = FindViewById<RecyclerView>(Resource.Id.cross_select_recyclerview);
            
            ListUtils.SetUpDefault(recyclerView, this);
            
            recyclerView.SetAdapter(mAdapter);

            if (!Intent.GetBooleanExtra(SEARCH_ENABLED_PARAM))
            {
                View.SetVisible(Resource.Id.search_layout, false);
            }
            else
            {
                CancellableTask searchTask = null;

                var searchText = FindViewById<EditText>(Resource.Id.search_view);
                // Debounce: each text change cancels the pending search and schedules a new one
                // after Global.intervalSearch. Only text that stays unchanged through that pause
                // reaches mOnSearchChanged, which runs on the main thread.
                searchText.TextChanged += (s, e) =>
                {
                    searchTask?.Cancel();
                    searchTask = CancellableTask.Create(() =>
                    {
                        GarmeroMainThread.InvokeOnMainThread(() =>
                        {
                            // The text is read when the delay ends, not when the key was typed.
                            mOnSearchChanged?.Invoke(searchText.Text);
                        });
                    }, Global.intervalSearch);
                };
            }

            if (!StringUtils.IsNullOrEmpty(Intent.GetStringExtra(TITLE_PARAM)))
            {
                //CROSSSELECT COM TITLE NECESSITA COLOCAR UM TITULO NO LAYOUT POIS O ADAPTER RECEBE UMA LISTA SEM O CONTEUDO DO TÍTULO
                var title = FindViewById<TextView>(Resource.Id.title);
                
                title.Text = Intent.GetStringExtra(TITLE_PARAM);

                title.SetParentVisible();
            }

            mNotFoundText = FindViewById<TextView>(Resource.Id.crossselect_not_found_text);
            mNotFoundText.Text = NotFoundText;
            
            View.Background = null;

            // Subclasses set up their data here, after the adapter, the search field and the
            // not-found view exist.
            OnInitialize();
        }

        protected virtual void OnInitialize()
        {
            
        }

        public override void OnBackPressed()
        {
            CloseActivity();
        }

        private void CloseActivity()
        {
            // Clearing the callback first means that a further tap or back press during the
            // fade-out does not call the caller again.
            mOnItemClicked = null;

            ActivityUtils.CloseActivityWithFadeOut(this);
        }

        protected static async void Start<TA>(string title = null, Action<T> onItemClicked = null, bool searchEnabled = false) where TA : Java.Lang.Object
        {
            var bundle = new Bundle();
            bundle.PutBoolean(SEARCH_ENABLED_PARAM, searchEnabled);
            bundle.PutString(TITLE_PARAM, title);
            // The started activity is cast back to this picker type; if the cast fails, the
            // callback is never stored and taps only close the picker.
            var activity = (await ActivityUtils.StartActivity<TA>(bundle)).TryCast<CrossSelectActivity<T>>();
            
            if(activity.IsNull())
                return;

            activity.mOnItemClicked = onItemClicked;
        }
    }
}
