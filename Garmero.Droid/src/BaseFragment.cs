/*
 * Base class for fragments hosted in a BaseCompatActivity. OnCreate inflates the layout once,
 * takes the host's toolbar and turns on the options menu, and OnCreateView returns that same view.
 * OnCreateOptionsMenu rebuilds the shared toolbar menu: a hidden save item, then the search and
 * filter items if they were set up beforehand, then the subclass's OnCreateMenu. The host's
 * results, back, home, dialog and permission calls come in through the explicit interface methods,
 * which forward them to virtual hooks. OnDestroyView puts the host's elevation and soft-input mode
 * back to their defaults.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Views.InputMethods;

using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Managers;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Utils.Views.LayoutParams;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace Garmero.Droid
{
    /// <summary>
    /// Base for tab fragments: it reuses the host activity's toolbar, adds a search and filter
    /// menu, and forwards activity results and keyboard changes.
    /// </summary>
    public abstract class BaseFragment : Fragment, IOnActivityResult, IOnBackPressedListener, IOnHomeButtonClickListener, IOnRequestPermissionsResultListener, ViewTreeObserver.IOnGlobalLayoutListener, IDialogCallback
    {
        /// <summary>
        /// -1 means no custom title. The first menu build replaces it with the default save string
        /// id, and that id is kept for later builds.
        /// </summary>
        private int saveItemTitle = -1;
        /// <summary>
        /// This stays null unless the host activity implements IFragmentManager.
        /// </summary>
        public IFragmentManager HostActivity;

        public View view;
        public Bundle mTempBundle = new Bundle();
        ToolbarSearch mToolbarSearch;
                        
        protected abstract int LayoutResource { get; }

        /// <summary>
        /// This is null when no NavigationActivity instance exists, because of the ?. access.
        /// </summary>
        public static BaseFragment CurrentFragment => GarmeroAndroid.NavigationActivityInstance?.CurrentFragment;

        protected IMenuItem FilterItem { get; set; }
        public IMenuItem SaveItem { get; set; }
        
        public BaseCompatActivity BaseActivity { get; set; }
        public Toolbar Toolbar { get; set; }
        public GarmeroFilter GarmeroFilter { get; set; }

        /// <summary>
        /// Only OnGlobalLayout changes this value.
        /// </summary>
        public bool KeyboardOpened { get; set; } = false;

        public virtual bool ShouldShowGarmeroLogoOnToolbar => false;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The view is built once in OnCreate and reused by OnCreateView, so it survives view
            // recreation.
            view = Activity.LayoutInflater.Inflate(LayoutResource, null);
            
            // The host must be a BaseCompatActivity; otherwise the cast fails here.
            BaseActivity = Activity.Cast<BaseCompatActivity>();

            if (BaseActivity is IFragmentManager hostActivity)
                HostActivity = hostActivity;

            // This is read once at creation, so it is null when the host has no toolbar of its
            // own.
            Toolbar = BaseActivity.Toolbar;
            // Without this flag Android never calls OnCreateOptionsMenu for this fragment, and
            // none of the menu logic below runs.
            HasOptionsMenu = true;
            
            // OnPosted is queued on the view's message queue, so it runs after the current
            // OnCreate returns, not during it.
            view.Post(OnPosted);

            // GetType gives the runtime subclass name, so each concrete fragment is tracked under
            // its own name.
            AppTracker.ScreenTrack(GetType().Name);
            MobileAlertManager.TrackAction("FragmentCreated", GetType().Name);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return view;
        }

        /// <summary>
        /// The instance is returned so the caller can configure it. Calling this again replaces the
        /// previous search.
        /// </summary>
        protected ToolbarSearch EnableSearch(int titleResId, Action<String> onTextChanged)
        {
            mToolbarSearch = new ToolbarSearch(titleResId, onTextChanged);
            
            return mToolbarSearch;
        }

        /// <summary>
        /// EnableSearch must run first; otherwise mToolbarSearch is null and this throws.
        /// </summary>
        protected void SearchBy(string text)
        {
            mToolbarSearch.Search(text);            
        }
        
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            try
            {
                // The menu is cleared first so the activity's and earlier fragments' items are not
                // duplicated.
                menu.Clear();
                inflater.Inflate(Resource.Menu.toolbar_menu, menu);

                saveItemTitle = saveItemTitle != -1 ? saveItemTitle : Resource.String.save;

                SaveItem = ToolbarMenuUtils.FindItem(menu, Resource.Id.actionSave, AndroidString.Get(saveItemTitle), DrawableUtils.GetDrawable(Resource.Drawable.ic_check_white_24dp, Color.White));
                
                // The save item starts hidden. A subclass can show it in OnCreateMenu, which runs
                // afterwards.
                SaveItem.SetVisible(false);

                if (ObjectUtils.IsNotNull(mToolbarSearch))
                {
                    mToolbarSearch.OnCreateOptionsMenu(menu, inflater);
                }

                if (ObjectUtils.IsNotNull(GarmeroFilter))
                {
                    inflater.Inflate(Resource.Menu.filter_menu, menu);
                    
                    // The filter item is added only if ShowToolbarFilterOption ran before the menu
                    // was built.
                    FilterItem = ToolbarMenuUtils.FindItem(menu, Resource.Id.actionFilter, string.Empty, DrawableUtils.GetDrawable(Resource.Drawable.ic_filter_list_white_24dp, Color.White));
                    
                    GarmeroFilter.SetAsToolbarFilter(FilterItem);
                }

                // This runs after the built-in items exist, so a subclass can reveal SaveItem or
                // add items of its own.
                OnCreateMenu(menu);

                // A disabled account hides SaveItem even if OnCreateMenu showed it. Unlike the
                // activity, there is no delete item to hide here.
                if (Account.IsDisabled())
                {
                    MaterialDialogManager.Create(Activity, AndroidString.Get(Resource.String.dialogTitleCantSave), AndroidString.Get(Resource.String.dialogMessageCantSave));

                    SaveItem.SetVisible(false);
                }
            }
            catch (Exception ex)
            {
                // The exception is recorded and swallowed, so the base call below still runs with
                // whatever menu was built.
                CrashlyticsUtils.RecordException(ex);
                MobileAlertManager.Alert(ex, "BaseFragment.OnCreateOptionMenu()");
            }

            base.OnCreateOptionsMenu(menu, inflater);
        }

        /// <summary>
        /// This only stores the filter. It appears in the toolbar the next time the menu is
        /// created.
        /// </summary>
        public void ShowToolbarFilterOption(GarmeroFilter garmeroFilter)
        {
            GarmeroFilter = garmeroFilter;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // A tap on the filter item toggles the filter only when one is set. Any other item
            // goes to OnMenuItemSelected, then to the base class.
            if (item.ItemId == Resource.Id.actionFilter && ObjectUtils.IsNotNull(GarmeroFilter))
            {
                GarmeroFilter.ShowOrHide();

                return true;
            }

            if (OnMenuItemSelected(item))
            {
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public void SetSaveItemTitle(int resId)
        {
            saveItemTitle = resId;
        }

        public void SetViewVisible(bool visible)
        {
            view.SetVisible(visible);
        }

        public void SetToolbarTitle(int resId)
        {
            // This goes to the host, which ignores the title when it has no toolbar.
            BaseActivity?.SetToolbarTitle(resId);
        }

        public void SetToolbarElevation(int elevation)
        {
            BaseActivity?.SetToolbarElevation(elevation);
        }
        
        /// <summary>
        /// The host calls this through the interface. The subclass's OnActivityResult runs first
        /// for every result, before the update checks.
        /// </summary>
        void IOnActivityResult.OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                OnActivityResult(requestCode, resultCode, data);

                // Unlike the activity, the update callbacks here fire only for Ok results.
                // OnActivityResult itself runs for every result.
                if (resultCode == Result.Ok)
                {
                    if (data != null && data.GetBooleanExtra(BaseCompatActivity.PARAM_UPDATE_NECESSARY, false))
                    {
                        OnUpdateNecessary();
                        OnUpdateNecessary(data);
                    }
                }
            }
            catch (Exception error)
            {
                // Errors are reported rather than rethrown, so a failing subclass handler does not
                // crash the host.
                MobileAlertManager.Alert(error, "BaseFragment.OnActivityResultInterface");
            }
        }

        bool IOnHomeButtonClickListener.OnHomeClick()
        {
            return OnHomeClick();
        }

        bool IOnBackPressedListener.OnBackPressed()
        {
            return OnBackPressed();
        }

        void IDialogCallback.OnDialogResult(Result resultCode, Bundle data)
        {
            OnDialogResult(resultCode, data);
        }

        void IOnRequestPermissionsResultListener.OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission result)
        {
            OnRequestPermissionsResult(requestCode, permissions, result);
        }

        public void OnGlobalLayout()
        {
            // Each GetRootLayout call does a fresh FindViewById on the host, so the lookup repeats
            // below.
            if (BaseActivity.GetRootLayout() == null)
                return;

            var rect = new Rect();

            try
            {
                BaseActivity
                    .GetRootLayout()
                    .GetWindowVisibleDisplayFrame(rect);

                // Example: with a 1800 px root and a visible bottom at 1000, the 800 px difference
                // is over 270, so the keyboard counts as open. With a visible bottom at 1800 the
                // difference is 0, so it counts as closed.
                int heightDiff = BaseActivity.GetRootLayout().RootView.Height - rect.Bottom;

                int screenHeight = BaseActivity.GetRootLayout().RootView.Height;
                
                // This uses the same 15 % threshold as BaseCompatActivity.OnGlobalLayout, applied
                // to the host's root layout.
                KeyboardOpened = heightDiff > (screenHeight * 0.15);

                if (KeyboardOpened)
                {
                    OnKeyboardOpen();
                }
                else
                {
                    // Unlike the activity version, this notifies this fragment's own hooks, not
                    // CurrentActivity's.
                    OnKeyboardClose();
                }
            }
            catch { }
        }

        /// <summary>
        /// The search covers only this fragment's view, not the whole activity layout.
        /// </summary>
        protected T FindViewById<T>(int resId) where T : Android.Views.View
        {
            return view.FindViewById<T>(resId);
        }

        public virtual void OnDialogResult(Result resultCode, Bundle data) { }
        public virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) {  }
        /// <summary>
        /// By default this returns true for both back and home; the caller defines what true means.
        /// </summary>
        public virtual bool OnBackPressed() { return true; }
        /// <summary>
        /// Like OnBackPressed, this returns true by default. OnMenuItemSelected returns false,
        /// which lets the base class handle the item.
        /// </summary>
        public virtual bool OnHomeClick() { return true; }
        public virtual void OnCreateMenu(IMenu item) { }
        public virtual bool OnMenuItemSelected(IMenuItem item) { return false; }
        public virtual void OnKeyboardOpen() { }
        public virtual void OnKeyboardClose() { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission result) { }
        public virtual void OnUpdateNecessary() { }
        public virtual void OnUpdateNecessary(Intent data) { }
        public virtual void OnPosted() { }
        
        public override void OnDestroyView()
        {
            // This restores the activity default of 6 dp in case the fragment changed it, and
            // resets the soft-input mode to resize.
            BaseActivity?.SetToolbarElevation(6);

            // This resets the window of the host activity, so it affects the whole screen, not
            // just this fragment.
            Activity.Window.SetSoftInputMode(SoftInput.AdjustResize);

            base.OnDestroyView();
        }
    }
}
