/*
 * Base class for the app's screens. It inflates the layout, sets up the toolbar, menu and
 * connection banner, and keeps a static registry of open screens so static helpers can find,
 * finish or check any of them by exact type. Lifecycle overrides update that registry, the shared
 * current screen, a started-screen counter and the last pause time, and use them to detect a
 * return from background. Subclasses react through the empty virtual hooks at the end of the class
 * rather than by overriding the lifecycle methods. Results flow back between screens through
 * PARAM_UPDATE_NECESSARY.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.AppCompat.App;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Managers;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Fingerprint;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Utils.Views.LayoutParams;
using Garmero.Droid.Views.LayoutParams;
using Garmero.Droid.Views.Authentication.Reauthentication.Activities;
using Firebase.Crashlytics;
using Object = Java.Lang.Object;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace Garmero.Droid
{
    [Activity(Label = "Garmero", Icon = "@drawable/icon_garmero", ScreenOrientation = ScreenOrientation.Unspecified, Theme = "@style/MyTheme.NoWindowTranslucentStatus", WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustResize)]
    public abstract class BaseCompatActivity : AppCompatActivity, ViewTreeObserver.IOnGlobalLayoutListener, IDialogCallback
    {
        private const int DEFAULT_TOOLBAR_ELEVATION = 6;

        /// <summary>
        /// Intent extra key read in OnActivityResult; when true, both OnNecessaryUpdate overloads
        /// fire on the receiving screen.
        /// </summary>
        public static readonly string PARAM_UPDATE_NECESSARY = "_UPDATE_NECESSARY";
        public static readonly string PARAM_CHANGE_TO_PARENT_FRAGMENT_NEEDED = "_CHANGE_PARENT_FRAGMENT";

        /// <summary>
        /// Shared by all screens; OnCreate sets it to the new screen and OnDestroy moves it to the
        /// newest screen still open.
        /// </summary>
        static BaseCompatActivity _currentActivity;
        /// <summary>
        /// Screens in creation order, so Last() is the most recently created one still alive.
        /// OnCreate appends and OnDestroy removes.
        /// </summary>
        public static LinkedList<BaseCompatActivity> OpenedActivities = new LinkedList<BaseCompatActivity>();

        /// <summary>
        /// Invoked once, in the callback that OnCreate posts to the view. Handlers added after that
        /// callback has run are never called.
        /// </summary>
        public Action AfterPosted;

        ToolbarSearch mToolbarSearch;
        Dialog FakeSplashScreenDialog;
        /// <summary>
        /// -1 means no custom title was set; OnCreateOptionsMenu then swaps in the default save or
        /// delete string.
        /// </summary>
        private int deleteItemTitle = -1;
        private int saveItemTitle = -1;
        protected bool ShouldHideKeyboardAfterPosted = true;

        /// <summary>
        /// Static, so it holds the pause time of whichever screen paused last. OnResume passes it
        /// to the reauthentication check.
        /// </summary>
        private static DateTime? mLastPauseDateTime = null;

        /// <summary>
        /// Number of screens between OnStart and OnStop; when it rises from zero the app is
        /// coming back from background or starting cold.
        /// </summary>
        private static int mStartedCount = 0;
        /// <summary>
        /// Set by OnStart when the count rises from zero and cleared by the next OnResume, so only
        /// the first screen to resume after that runs OnAppResume.
        /// </summary>
        private static bool mReturningFromBackground = false;

        public static BaseCompatActivity CurrentActivity
        {
            get { return _currentActivity; }
            // Notifies the outgoing screen before replacing it, passing the incoming one.
            // Assigning the same screen again still calls its own OnActivityChanged.
            set
            {
                if (_currentActivity != null)
                    _currentActivity.OnActivityChanged(value);

                _currentActivity = value;
            }
        }
        
        protected abstract int LayoutResource { get; }
        public View View { get; set; }

        public Toolbar Toolbar { get; set; }
        public GarmeroToolbar GarmeroToolbar { get; set; }

        public NavigationActivity NavigationActivity => GarmeroAndroid.NavigationActivityInstance;

        public Action<int, Result, Intent> OnActivityResultAction { get; set; }
        public IMenuItem DeleteItem { get; set; }
        public IMenuItem SaveItem { get; set; }

        public bool KeyboardOpened { get; set; }

        public bool Foreground { get; set; }

        public bool Posted { get; set; }
        public bool Created { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
                        
            // Inflated without a parent. The layout listener is attached before SetContentView, so
            // OnGlobalLayout also sees the first layout pass.
            View = LayoutInflater.Inflate(LayoutResource, null);
            View.ViewTreeObserver.AddOnGlobalLayoutListener(this);
            
            SetContentView(View);

            Toolbar = FindViewById<Toolbar>(Resource.Id.appBarLayout);
            GarmeroToolbar = FindViewById<GarmeroToolbar>(Resource.Id.garmeroToolbar);

            // Layouts without appBarLayout get no action bar; the toolbar setters below then do
            // nothing.
            if (Toolbar != null)
            {
                SetSupportActionBar(Toolbar);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeButtonEnabled(true);
            }

            // The connection listener and banner are set only when the layout has garmeroToolbar.
            // The callback calls OnNetworkConnected or OnNetworkDisconnected, and the line after
            // it sets the banner from the current state at once.
            if (GarmeroToolbar != null)
            {
                ConnectionUtils.OnConnectionStateChanged((isConnected) =>
                {
                    GarmeroToolbar?.SetConnectionMessage(!isConnected);

                    if (isConnected)
                    {
                        OnNetworkConnected();
                    }
                    else
                    {
                        OnNetworkDisconnected();
                    }
                });

                GarmeroToolbar?.SetConnectionMessage(!ConnectionUtils.IsNetworkAvailable());
            }

            // Runs after the view is attached and laid out, so hooks see a measured view. Order:
            // hide the keyboard (unless a subclass cleared the flag), run AfterPosted, set Posted,
            // tell every other open screen, then call OnPosted.
            View.Post(() =>
            {
                if (ShouldHideKeyboardAfterPosted)
                {
                    Keyboard.Hide(View);
                }
                
                AfterPosted?.Invoke();

                Posted = true;

                foreach (var activity in OpenedActivities)
                {
                    if (activity != this)
                    {
                        activity.OnNewActivityPosted(this);
                    }
                }

                OnPosted();
            });

            // On every version except Android O (API 26) the screen is locked to portrait; on O
            // the manifest's unspecified orientation stays.
            if (Build.VERSION.SdkInt != BuildVersionCodes.O)
            {
                RequestedOrientation = ScreenOrientation.Portrait;
            }
            
            // CurrentActivity is assigned before this screen joins OpenedActivities, so the
            // previous current screen gets OnActivityChanged first.
            Created = true;
            CurrentActivity = this;
            OpenedActivities.AddLast(this);

            // Runs 1500 ms after creation. The dialog appears only if the user is logged in and
            // the setting still asks for the acquisition channel.
            ActionUtils.RunAfter(ShowAcquisitionChannelDialogIfNecessary, 1500);
        }

        private void ShowAcquisitionChannelDialogIfNecessary()
        {
            if (SharedCurrentUser.Logged && UserSharedSettings.ShouldAskAcquisitionChannel)
            {
                AcquisitionChannelDialog.Show(this, false);
            }
        }

        public static void CloseAllActivitis()
        {
            // Works on a copy, so changes to OpenedActivities while the screens finish cannot
            // break the loop.
            new List<BaseCompatActivity>(OpenedActivities).ForEach(compatActivity => compatActivity.Finish());
        }

        public static void CloseAllExceptHome()
        {
            try
            {
                // Keeps only screens whose exact type is NavigationActivity; subclasses of it are
                // finished too. Any exception is ignored.
                OpenedActivities.Where(compatActivity => compatActivity.GetType() != typeof(NavigationActivity)).ToList().ForEach(obj => obj.Finish());
            }
            catch { }
        }

        public static bool IsAppOnForeground()
        {
            try
            {
                // Foreground is set in OnResume and cleared in OnPause, so this is true only while
                // some registered screen is resumed.
                return OpenedActivities.Any(arg => arg.Foreground);
            }
            catch { }

            return false;
        }

        public static T GetOpenedActivity<T>()
        {
            try
            {
                // Matches the exact runtime type, not subclasses, and returns the oldest match. If
                // the cast throws, the exception is caught and default is returned.
                return (T)(object)OpenedActivities.ToList().Find(obj => obj.GetType() == typeof(T));
            }
            catch { }

            return default;
        }

        public static bool IsActivityOpened<T>(out T activity)
        {
            activity = GetOpenedActivity<T>();

            return activity != null;
        }

        public static bool IsActivityOpened<T>()
        {
            return GetOpenedActivity<T>() != null;
        }

        public static bool TryGetOpenedActivity<T>(out T baseActivity) where T : BaseCompatActivity
        {
            baseActivity = GetOpenedActivity<T>();

            return baseActivity != null;
        }

        public static void CloseActivity<T>(int delay)
        {
            ActionUtils.RunAfter((() => CloseActivity<T>()), delay);
        }

        public static void CloseActivityWithResult<T>(Result result, Bundle extras)
        {
            try
            {
                // The result is set before Finish, so the screen below gets it in
                // OnActivityResult. Any exception is caught and ignored.
                var activity = GetOpenedActivity<T>().Cast<BaseCompatActivity>();

                ActivityUtils.SetResult(activity, result, extras);

                activity.Finish();
            }
            catch { }
        }

        public static void CloseActivityWithUpdate<T>()
        {
            try
            {
                var activity = GetOpenedActivity<T>().Cast<BaseCompatActivity>();

                // Adds PARAM_UPDATE_NECESSARY = true to the result, so the screen below runs its
                // OnNecessaryUpdate hooks.
                activity.SetNecessaryUpdate();

                activity.Finish();
            }
            catch { }
        }

        public static void CloseActivity<T>()
        {
            try
            {
                GetOpenedActivity<T>().Cast<Activity>().Finish();
            }
            catch { }
        }

        public static void CloseActivity<T>(Bundle extras)
        {
            try
            {
                Activity activity = GetOpenedActivity<T>().Cast<Activity>();

                // Extras are merged into the finishing screen's own Intent, not into a result sent
                // back to the screen below.
                activity.Intent.PutExtras(extras);

                activity.Finish();
            }
            catch { }
        }

        public static void CloseActivityToRight<T>()
        {
            try
            {
                ActivityUtils.CloseActivityToRight(GetOpenedActivity<T>().Cast<Activity>());
            }
            catch { }
        }

        public void StartActivityFromHome(Intent intent)
        {
            // Launches through the home NavigationActivity instance, so any result goes to that
            // screen's OnActivityResult and not to this one.
            NavigationActivity.StartActivity(intent);
        }

        public void StartActivityFromHomeForResult(Intent intent, int resultCode)
        {
            NavigationActivity.StartActivityForResult(intent, resultCode);
        }

        public void StartActivity<T>(Bundle bundle = null)
        {
            Intent intent = new Intent(this, typeof(T));

            if (bundle != null)
            {
                intent.PutExtras(bundle);
            }

            StartActivity(intent);
        }

        public void SetHomeAsUpIndicator(Drawable drawable)
        {
            if (Toolbar != null)
            {
                SupportActionBar.SetHomeAsUpIndicator(drawable);
            }
        }

        public void SetHomeActionContentDescription(string description)
        {
            if (Toolbar != null)
            {
                SupportActionBar.SetHomeActionContentDescription(description);
            }
        }

        public void SetHomeActionContentDescription(int resId)
        {
            if (Toolbar != null)
            {
                SupportActionBar.SetHomeActionContentDescription(resId);
            }
        }

        public void SetToolbarTitle(int resId)
        {
            if (Toolbar != null)
            {
                // Resolved through GetString here; the string overload below sets the text as
                // given.
                SupportActionBar.Title = GetString(resId);
            }
        }

        public void SetToolbarTitle(string title)
        {
            if (Toolbar != null)
            {
                SupportActionBar.Title = title;
            }
        }

        public void SetToolbarElevation(int elevation)
        {
            if (SupportActionBar != null)
            {
                // The value is in dp and converted to pixels; for example the default 6 becomes 6
                // dp worth of pixels on the device.
                SupportActionBar.Elevation = PixelConvert.DpToPx(elevation);
            }
        }

        public void SetDefaultToolbarElevation() => SetToolbarElevation(DEFAULT_TOOLBAR_ELEVATION);

        public void RemoveToolbarElevation() => SetToolbarElevation(0);

        protected override void OnDestroy()
        {
            // Removing this screen leaves the newest remaining one as CurrentActivity, even if
            // this screen was not current.
            if (OpenedActivities.Contains(this))
            {
                OpenedActivities.Remove(this);
            }

            if (OpenedActivities.Count > 0)
            {
                CurrentActivity = OpenedActivities.Last();
            }
            

            base.OnDestroy();
        }

        public void OnGlobalLayout()
        {
            if (GetRootLayout() == null)
                return;

            var rect = new Rect();

            GetRootLayout().GetWindowVisibleDisplayFrame(rect);

            // Compares the root view height with the bottom of the visible frame. With a root of
            // 2000 px, a bottom of 1400 gives 600 > 300 (15%), so the keyboard counts as open; a
            // bottom of 1900 gives 100, so it is closed.
            int heightDiff = GetRootLayout().RootView.Height - rect.Bottom;
            int screenHeight = GetRootLayout().RootView.Height;

            KeyboardOpened = heightDiff > (screenHeight * 0.15);

            if (KeyboardOpened)
            {
                // The hooks are called on the shared CurrentActivity, not on the screen whose
                // layout changed.
                CurrentActivity.OnKeyboardOpen();
            }
            else
            {
                CurrentActivity.OnKeyboardClose();
            }
        }

        protected void EnableSearch(int titleResId, Action<String> onTextChanged)
        {
            // Must run before OnCreateOptionsMenu for the search action to be added. SearchBy and
            // GetSearchText use this field, so they need this call first.
            mToolbarSearch = new ToolbarSearch(titleResId, onTextChanged);
        }

        protected void SearchBy(string text)
        {
            mToolbarSearch.Search(text);
        }

        protected string GetSearchText()
        {
            return mToolbarSearch.GetSearchText();
        }

        public void SetSaveItemTitle(int resId)
        {
            saveItemTitle = resId;
        }

        public void SetDeleteItemTitle(int resId)
        {
            deleteItemTitle = resId;
        }

        public Bundle GetIntentExtras()
        {
            try
            {
                return Intent.Extras;
            }
            catch { }

            return null;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.toolbar_menu, menu);

            // After the first pass both fields hold real resource ids, so later menu rebuilds keep
            // the same titles.
            saveItemTitle = saveItemTitle != -1 ? saveItemTitle : Resource.String.save;
            deleteItemTitle = deleteItemTitle != -1 ? deleteItemTitle : Resource.String.delete;

            DeleteItem = ToolbarMenuUtils.FindItem(menu, Resource.Id.actionDelete, GetString(deleteItemTitle), DrawableUtils.GetDrawable(Resource.Drawable.ic_delete_white_24dp, Color.White));
            SaveItem = ToolbarMenuUtils.FindItem(menu, Resource.Id.actionSave, GetString(saveItemTitle), DrawableUtils.GetDrawable(Resource.Drawable.ic_check_white_24dp, Color.White));

            // Both actions start hidden; subclasses can show them in OnCreateMenu, which runs
            // after this point.
            SaveItem.SetVisible(false);
            DeleteItem.SetVisible(false);

            if (ObjectUtils.IsNotNull(mToolbarSearch))
            {
                mToolbarSearch.OnCreateOptionsMenu(menu, MenuInflater);
            }

            OnCreateMenu(menu);

            // This check runs after OnCreateMenu, so on a disabled account it hides the actions
            // even if the subclass showed them.
            if (Account.IsDisabled())
            {
                MaterialDialogManager.Create(this, GetString(Resource.String.dialogTitleCantSave), GetString(Resource.String.dialogMessageCantSave));

                SaveItem.SetVisible(false);
                DeleteItem.SetVisible(false);
            }

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The up arrow is handled only here and goes to OnHomeButtonClick; the default does
            // nothing, so subclasses that want to go back must override it.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                OnHomeButtonClick();
                return true;
            }

            if (OnMenuItemSelected(item))
            {
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Lifecycle order keeps the count above zero between screens: a new screen starts
            // before the old one stops. It reaches zero only when the whole app leaves the screen.
            // Example: A starts (0→1, flag set), B starts (2), A stops (1).
            if (mStartedCount == 0)
                mReturningFromBackground = true;

            mStartedCount++;
        }

        protected override void OnStop()
        {
            if (mStartedCount > 0)
                mStartedCount--;

            base.OnStop();
        }

        protected override void OnResume()
        {
            // A logged-in user on a device that cannot use fingerprint has fingerprint login
            // turned off.
            if (!FingerprintUtils.CanUseFingerprint() && SharedCurrentUser.Logged)
                UserSharedSettings.AuthenticationWithFingerprintEnabled = false;

            // This holds only when no screen was started before this one, which means a return
            // from background or a cold start.
            if (mReturningFromBackground)
            {
                mReturningFromBackground = false;

                OnAppResume();
                
                // Opens the authentication screen on top, with an extra that marks it as launched
                // from here.
                if (FingerprintUtils.ShouldRequestReauthentication(this, mLastPauseDateTime))
                    this.StartActivity<AuthenticationActivity>(bundle: BundleUtils.Create("fromBaseCompatActivityParam", true));
            }

            DeviceIdentifierManager.OnActivityResumed(this);

            Foreground = true;

            base.OnResume();
        }

        protected override void OnPause()
        {
            Foreground = false;
            // Recorded on every pause, including moves between screens; only the value at the next
            // return from background is used.
            mLastPauseDateTime = DateTime.Now;

            base.OnPause();
        }

        protected void MinimizeApp()
        {
            try
            {
                // Starts the launcher with the home category as a new task, so the app goes to the
                // background without finishing screens. If that throws, the task is moved back
                // instead.
                Intent startMain = new Intent(Intent.ActionMain);
                startMain.AddCategory(Intent.CategoryHome);
                startMain.SetFlags(ActivityFlags.NewTask);
                StartActivity(startMain);
            }
            catch
            {
                MoveTaskToBack(true);
            }
        }

        public void OpenTermsOfUse()
        {
            // Without a network the terms page is not opened and a long toast is shown instead.
            if (ConnectionUtils.IsNetworkAvailable())
            {
                WebViewHelper.OpenTermsOfUse(this);
            }
            else
            {
                CustomToast.Create(GetString(Resource.String.termsNotLoadedError), ToastLength.Long);
            }
        }

        public T FindViewById<T>(int resId, View.IOnClickListener onClickListener) 
        {
            return ViewFinderUtils.FindViewById<T>(View, resId, onClickListener);
        }

        public CheckBox FindViewById(int resId, EventHandler<CompoundButton.CheckedChangeEventArgs> onCheckChanged)
        {
            return CompoundButtonUtils.FindViewById(View, resId, onCheckChanged);
        }

        public void SetParentVisible(int resId, bool visible)
        {
            ViewVisibilityUtils.SetParentVisible(View, resId, visible);
        }

        public void SetNecessaryUpdate(bool isNecessaryUpdate)
        {
            SetNecessaryUpdate(isNecessaryUpdate, null);
        }

        public void SetNecessaryUpdate(Bundle extras)
        {
            SetNecessaryUpdate(true, extras);
        }

        public void SetNecessaryUpdate()
        {
            SetNecessaryUpdate(true);
        }

        /// <summary>
        /// Extras are merged after the flag, so an extras entry with the PARAM_UPDATE_NECESSARY key
        /// replaces it. The result is always Ok.
        /// </summary>
        public void SetNecessaryUpdate(bool isNecessaryUpdate, Bundle extras)
        {
            Intent data = new Intent();
            data.PutExtra(PARAM_UPDATE_NECESSARY, isNecessaryUpdate);

            if (extras != null)
                data.PutExtras(extras);

            SetResult(Result.Ok, data);
        }

        public ViewGroup GetRootLayout()
        {
            return FindViewById<ViewGroup>(Resource.Id.rootLayout);
        }

        protected void ChangeToParentFragment(SideBarTabId parentFragment)
        {
            // Adds to AfterPosted, so it works only when called before the posted callback runs,
            // such as in a subclass's OnCreate. The fragment change is logged and then run 200 ms
            // later.
            AfterPosted += () =>
            {
                if (NavigationActivity.IsNotNull())
                {
                    MobileAlertManager.TrackAction(nameof(BaseCompatActivity), $"ChangeToParentFragment >> {parentFragment}");

                    ActionUtils.RunAfter(() => NavigationActivity.ChangeFragment(parentFragment, -1), 200);
                }
            };
        }

        protected bool ChangeToParentFragmentIsNeeded()
        {
            return Intent.GetBooleanExtra(PARAM_CHANGE_TO_PARENT_FRAGMENT_NEEDED, false);
        }

        public void ShowFakeSplashScreen()
        {
            // The dialog is built and shown only while the field is null. DismissFakeSplashScreen
            // does not clear it, so later calls do nothing.
            if (ObjectUtils.IsNull(FakeSplashScreenDialog))
            {
                var rootLayout = new FrameLayout(this);
                rootLayout.Background = DrawableUtils.GetDrawable(Resource.Drawable.background_navigation_main);

                var loading = new ProgressBar(this);

                rootLayout.AddView(loading);

                loading.Indeterminate = true;

                // A 32 dp white spinner is centred at the bottom with 24 dp margins, over a
                // full-screen background that cannot be cancelled by touch or back.
                loading.SetLayoutParamsInDp(32, 32);
                loading.SetGravity((GravityFlags.CenterHorizontal | GravityFlags.Bottom));
                loading.SetMarginsInDp(24);

                ViewUtils.SetLoadingColor(loading, Color.White);

                FakeSplashScreenDialog = new Dialog(this, Resource.Style.DialogFragmentTheme);

                FakeSplashScreenDialog.SetContentView(rootLayout);
                FakeSplashScreenDialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                FakeSplashScreenDialog.Window.SetBackgroundDrawable(null);

                FakeSplashScreenDialog.SetCanceledOnTouchOutside(false);
                FakeSplashScreenDialog.SetCancelable(false);

                FakeSplashScreenDialog.Show();
            }
        }

        public void DismissFakeSplashScreen()
        {
            DialogUtils.TryDismiss(FakeSplashScreenDialog);
        }

        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            try
            {
                // The subscriber runs first, then the update hooks, then the location hook, then
                // the base class. Any exception from them is caught and ignored, and the rest of
                // the steps are skipped.
                OnActivityResultAction?.Invoke(requestCode, resultCode, data);

                // Both the argument-free and the Intent overload run, in that order, when the
                // result has PARAM_UPDATE_NECESSARY set to true.
                if (data != null && data.GetBooleanExtra(PARAM_UPDATE_NECESSARY, false))
                {
                    OnNecessaryUpdate();
                    OnNecessaryUpdate(data);
                }

                if (requestCode == LocationUtils.LOCATION_REQUEST_CODE)
                {
                    OnLocationRequestResult(resultCode == Result.Ok);
                }

                base.OnActivityResult(requestCode, resultCode, data);
            }
            catch { }
        }

        /// <summary>
        /// The explicit interface member forwards to the public virtual so subclasses can override
        /// it.
        /// </summary>
        void IDialogCallback.OnDialogResult(Result result, Bundle extras)
        {
            OnDialogResult(result, extras);
        }

        public virtual void OnDialogResult(Result result, Bundle extras) { }

        public virtual void OnHomeButtonClick() { }
        public virtual bool OnMenuItemSelected(IMenuItem item) { return false; }
        public virtual void OnCreateMenu(IMenu item) { }

        public virtual void OnKeyboardOpen() { }
        public virtual void OnKeyboardClose() { }

        /// <summary>
        /// Called on the outgoing screen when CurrentActivity changes, with the incoming screen as
        /// the argument.
        /// </summary>
        public virtual void OnActivityChanged(BaseCompatActivity activity) { }

        /// <summary>
        /// Called on every other open screen once the new screen's posted callback runs, just
        /// before that screen's OnPosted.
        /// </summary>
        public virtual void OnNewActivityPosted(BaseCompatActivity activity) { }

        public virtual void OnNecessaryUpdate() { }

        public virtual void OnNecessaryUpdate(Intent data) { }
        public virtual void OnLocationRequestResult(bool success) { }

        /// <summary>
        /// Runs in OnResume for the first screen to resume after a cold start or a return from
        /// background, before the reauthentication check.
        /// </summary>
        public virtual void OnAppResume() { }

        /// <summary>
        /// Both network hooks run only on screens whose layout has garmeroToolbar, since the
        /// listener is registered only then.
        /// </summary>
        public virtual void OnNetworkConnected() { }

        public virtual void OnNetworkDisconnected() { }

        /// <summary>
        /// Last step of the posted callback, after AfterPosted and the notices to other screens.
        /// </summary>
        public virtual void OnPosted() { }
    }
}
