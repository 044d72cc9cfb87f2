/*
 * Hosts the main screen shown after sign-in: a side drawer of tabs built from the user's modules,
 * and a content area that shows one fragment at a time. OnCreate checks for a signed-in user and
 * wires the views. After the layout is posted, it either starts the mandatory-update flow or loads
 * the initial data. A successful load calls SetupConfigs, which builds the tab list and opens the
 * default fragment. Tab taps, promotion taps, back presses and requests through
 * NavigationFragmentManager all pass through ChangeFragment and SetFragment, while mFragmentStack
 * records each tab shown and its page index so back navigation can return to it.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Managers;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Configuration.Fragments;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Index;
using Garmero.Droid.Views.AccountConfiguration.Information;
using Garmero.Droid.Views.Home.Fragments;
using Garmero.Droid.Views.MyCustomers.Customer.Index.Fragments;
using Garmero.Droid.Views.MyCustomers.CreditBureauReport.Index.Fragments;
using Garmero.Droid.Views.Pix.Home.Fragments;
using Google.Android.Material.Navigation;
using Java.Lang;
using Xamarin.Essentials;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace Garmero.Droid
{
    /// <summary>
    /// Registers the screen under a fixed Java name; AdjustResize lets the content area shrink when
    /// the soft keyboard opens.
    /// </summary>
    [Activity(
        Name = "garmero.garmero.NavigationActivity",
        Theme = "@style/MyTheme.NoWindowTranslucentStatus",
        ScreenOrientation = ScreenOrientation.Unspecified,
        WindowSoftInputMode = SoftInput.AdjustResize)]
    public class NavigationActivity : BaseCompatActivity, IFragmentManager, ITabbedHostFragmentCallback
    {
        /// <summary>
        /// Boolean extra key: a result Intent carrying it as true makes OnActivityResult rebuild
        /// the drawer tabs while keeping the back history.
        /// </summary>
        public const string SHOULD_UPDATE_NAVIGATION_LIST_PARAM = "shouldUpdateNavigationListParam";
        /// <summary>
        /// Request code derived from the hash of the activity's registered name string.
        /// </summary>
        public static readonly int REQUEST_CODE = "garmero.garmero.NavigationActivity".GetHashCode();
        protected override int LayoutResource => Resource.Layout.activity_navigation;

        private DrawerLayout mDrawerLayout = null!;
        private NavigationView mNavigationView = null!;
        private TextView mCustomerEmailText = null!;
        private TextView mVersionText = null!;
        private TextView mUpdateAvailableText = null!;
        private LinearLayout mTabList = null!;
        /// <summary>
        /// Top-level drawer tabs in display order, filled by BuildNavigationList; ChangeFragment
        /// and OpenDefaultFragment build it themselves when it is still null.
        /// </summary>
        private List<SideBarTab> mNavigationList = null!;
        private List<Garmero.Core.Module> mModuleList = null!;
        /// <summary>
        /// The tab whose sub-menu is expanded, kept so that opening another sub-menu can close this
        /// one first; at most one stays open.
        /// </summary>
        private NavigationTabLayout? mCurrentTabOpened;
        /// <summary>
        /// Back history of shown tabs, with the current one on top; tabIndex is the selected page
        /// of a tabbed fragment, or -1 when no page was requested. BuildNavigationList replaces it
        /// with an empty stack unless asked to preserve it.
        /// </summary>
        private Stack<(SideBarTabId id, int tabIndex)> mFragmentStack = null!;
        /// <summary>
        /// Fragment last passed to SetFragment; while it is null, SetFragment adds into the
        /// container instead of replacing.
        /// </summary>
        public BaseFragment? CurrentFragment;
        private InitialDataRetrieverManager mInitialDataRetrieverManager = null!;
        private AppUpdateManager mAppUpdateManager = null!;
        /// <summary>
        /// Throttle flag for SaveFirebaseToken; false while a recent refresh blocks further calls.
        /// </summary>
        private bool mCanSaveAgain = true;

        protected override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            MobileAlertManager.TrackAction(nameof(NavigationActivity) + "." + nameof(OnCreate), "restarted? -> " + savedInstanceState);

            AppSharedSettings.CanShowExternalOnboarding = false;
            // Without a signed-in user the screen forces a logout and returns before any view or
            // manager field is assigned, so the fields declared with null! stay unset on this
            // path.
            if (ObjectUtils.IsNull(AppSharedSettings.CurrentUser))
            {
                MobileAlertManager.Alert(nameof(NavigationActivity) + "." + nameof(OnCreate), "User NULL");
                GarmeroAndroid.ForceLogout();
                return;
            }
            
            // The load outcome drives the rest of setup: success runs SetupConfigs, failure shows
            // the retry dialog.
            mInitialDataRetrieverManager = new InitialDataRetrieverManager();
            mInitialDataRetrieverManager.OnRetrieveSuccessful += SetupConfigs;
            mInitialDataRetrieverManager.OnRetrieveFailed += ShowInitialRetrieveFailedDialog;

            mAppUpdateManager = new AppUpdateManager(this);

            // The home button stays off here and is only enabled in SetupConfigs, so the drawer
            // toggle is not offered before the tabs exist.
            SetToolbarTitle(Resource.String.nav_home);
            SupportActionBar!.SetDisplayHomeAsUpEnabled(false);
            SupportActionBar!.SetHomeButtonEnabled(false);
            SupportActionBar!.Title = string.Empty;
            this.OverridePendingTransition(Resource.Animation.fade_scale_enter, Resource.Animation.fade_scale_exit);

            mDrawerLayout = FindViewById<DrawerLayout>(Resource.Id.nav_layout_drawer)!;
            mDrawerLayout.ContentDescription = " lista de ações do Aplicativo";
            mUpdateAvailableText = FindViewById<TextView>(Resource.Id.update_available_text)!;
            mUpdateAvailableText.Text = "Nova versão do aplicativo disponível.\n Toque para atualizar agora.";
            mUpdateAvailableText.SetOnClickListener(() => ExternalAppUtils.OpenGarmeroGooglePlayPage());
            // The update banner is visible only when the installed version is not the latest;
            // tapping it opens the store page.
            mUpdateAvailableText.SetVisible(!AppVersionManager.IsLatestVersion());

            mNavigationView = FindViewById<NavigationView>(Resource.Id.nav_view)!;
            mCustomerEmailText = mNavigationView.FindViewById<TextView>(Resource.Id.nav_tv_username)!;
            mCustomerEmailText.Text = SharedCurrentUser.Email;
            mTabList = mNavigationView.FindViewById<LinearLayout>(Resource.Id.nav_tab_list)!;
            mVersionText = mNavigationView.FindViewById<TextView>(Resource.Id.nav_tv_version)!;
            mVersionText.Text = "Garmero v" + VersionTracking.CurrentVersion;
            mModuleList = new List<Garmero.Core.Module>();

            // Stores this instance in a static property; OnBackPressed includes it in its error
            // report.
            GarmeroAndroid.NavigationActivityInstance = this;

            // Tags crash reports and analytics with the signed-in user's id and email.
            CrashlyticsUtils.Init(SharedCurrentUser.CustomerId, SharedCurrentUser.Email);
            FirebaseCore.SetUserProperty(FirebaseProperties.EMAIL, SharedCurrentUser.Email);
            Keyboard.Hide(mDrawerLayout);

            // Runs once the layout is posted: closes any onboarding host still open, then either
            // hands off to the mandatory-update flow and stops, or starts the data load on the
            // main thread.
            AfterPosted += () =>
            {
                BaseCompatActivity.CloseActivity<ExternalOnboardingHostActivity>();
                
                if (AppVersionManager.IsUpdateMandatory())
                {
                    mAppUpdateManager.OnUpdateMandatory();
                    return;
                }

                GarmeroMainThread.InvokeOnMainThreadAsync(ExecuteInitialDataRetrieve);
            };
        }

        /// <summary>
        /// Shows a progress dialog while the load runs; the result arrives through the manager's
        /// success and failure events, not through a return value.
        /// </summary>
        private async Task ExecuteInitialDataRetrieve()
        {
            var garmeroProgressDialog = GarmeroProgressDialog.Create(this);
            await mInitialDataRetrieverManager.ExecuteAsync();
            garmeroProgressDialog.Dismiss();
        }

        private void ShowInitialRetrieveFailedDialog()
        {
            // Skips the dialog when the activity is finishing or destroyed. If no dialog can be
            // created the load is retried at once; otherwise the dialog cannot be cancelled and
            // its only button retries, so the user stays here until a load succeeds.
            if (IsFinishing || IsDestroyed)
                return;

            var dialog = MaterialDialogManager.Create(this, Resource.String.error, "Ocorreu um erro não esperado ao carregar as informações. Tente novamente");
            if (ObjectUtils.IsNotNull(dialog))
            {
                dialog.SetCancelable(false);
                dialog.SetPositiveButton(Resource.String.yes, () => GarmeroMainThread.InvokeOnMainThreadAsync(ExecuteInitialDataRetrieve));
            }
            else
            {
                GarmeroMainThread.InvokeOnMainThreadAsync(ExecuteInitialDataRetrieve);
            }
        }

        /// <summary>
        /// Runs after a successful load. BuildNavigationList must come before OpenDefaultFragment,
        /// which reads the tab list. It then shows the drawer promotion, passes the launching
        /// Intent to FirebaseUtils.CheckIntent, registers the customer with Intercom, and finally
        /// enables the drawer button.
        /// </summary>
        private void SetupConfigs()
        {
            BuildNavigationList(false);
            OpenDefaultFragment();
            SetDrawerProductPromotion();

            FirebaseUtils.CheckIntent(Intent, this);
            IntercomUtils.RegisterCustomer();

            SupportActionBar!.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SetHomeAsUpIndicator(DrawableUtils.GetDrawable(Resource.Drawable.ic_dehaze, ColorString.WHITE));
            SetHomeActionContentDescription("Abrir menu de ações");
            
            DeviceIdentifierManager.SaveIdentifierIfNecessary();

            // Offers an optional update only after the rest of setup has finished.
            mAppUpdateManager.DisplayUpdateAvailableIfNecessary();
        }

        /// <summary>
        /// Shows at most one promotion in the drawer, with anticipation taking priority over
        /// referral. Each case sets its own click target and text, then returns. If neither case
        /// matches, or an exception is thrown, execution ends at the final line, which hides the
        /// container.
        /// </summary>
        private void SetDrawerProductPromotion()
        {
            var tvPromotionContainer = mNavigationView.FindViewById<LinearLayout>(Resource.Id.tv_promotion_container)!;
            var txtView = mNavigationView.FindViewById<CustomTextView>(Resource.Id.tv_promotion)!;

            try
            {
                if (SharedUserConfig.AnticipationPromotionInfo.IsEligibleForReceivableAnticipationPromotion)
                {
                    tvPromotionContainer.SetVisible(true);
                    tvPromotionContainer.SetOnClickListener(() =>
                    {
                        SidebarTracker.OnPromotionClicked(DrawerPromotionType.ANTICIPATION);
                        ChangeFragment(SideBarTabId.ANTICIPATION);
                    });
                    txtView.Text = $"Você possui ~bold!{ValueFormat.FormatWithCurrencySymbol(SharedUserConfig.AnticipationPromotionInfo.TotalValueAvailableForAnticipation)}!bold~ disponíveis para antecipar. Toque para saber mais.";
                    return;
                }

                // Referral applies only when the user is allowed referrals and a bank slip fee
                // exists.
                if ((!SharedUserConfig.CannotUseReferral) &&
                    SharedBankSlipFee.HasBankSlipFee)
                {
                    tvPromotionContainer.SetVisible(true);
                    tvPromotionContainer.SetOnClickListener(() =>
                    {
                        SidebarTracker.OnPromotionClicked(DrawerPromotionType.REFERRAL);
                        ChangeFragment(SideBarTabId.REFERRAL);
                    });
                    // A RemainingDays of 0 or more selects the text with the default value, the
                    // discounted value and the day count (0 still counts as active); a negative
                    // count selects the expired text, which shows only the discounted value.
                    txtView.Text = SharedBankSlipFee.RemainingDays >= 0
                        ? AndroidString.Get(Resource.String.navigation_product_promotion_boleto_text,
                            ValueFormat.FormatWithCurrencySymbol(SharedBankSlipFee.DefaultValue),
                            ValueFormat.FormatWithCurrencySymbol(SharedBankSlipFee.DiscountValue),
                            SharedBankSlipFee.RemainingDays)
                        : AndroidString.Get(Resource.String.navigation_product_promotion_boleto_expired_text,
                            ValueFormat.FormatWithCurrencySymbol(SharedBankSlipFee.DiscountValue));

                    return;
                }
            }
            catch (System.Exception ex)
            {
                // The failure is reported along with a dump of the user settings, then execution
                // falls through to hiding the promotion.
                MobileAlertManager.Alert(ex, nameof(NavigationActivity) + "." + nameof(SetDrawerProductPromotion), ServiceLocator.UserSettings.DumpSettings());
            }

            tvPromotionContainer.SetVisible(false);
        }

        /// <summary>
        /// Rebuilds the drawer from UserSharedSettings.Modules. With shouldPreserveCurrentStack
        /// false the back history starts empty; true keeps it, which OnActivityResult relies on
        /// when only the tabs change.
        /// </summary>
        private void BuildNavigationList(bool shouldPreserveCurrentStack)
        {
            mTabList.RemoveAllViews();
            mNavigationList = new List<SideBarTab>();

            if (!shouldPreserveCurrentStack)
                mFragmentStack = new Stack<(SideBarTabId, int)>();

            mModuleList = EnumUtils.GetEnumFromList<Garmero.Core.Module>(UserSharedSettings.Modules)!;
            var navigation = new SideBarNavigation(mModuleList);

            foreach (var tab in navigation.Tabs)
            {
                // While the user has not confirmed a transfer, COMMON_QUESTIONS moves to the front
                // and every other tab keeps SideBarNavigation's order; GetFirstSideBarTab skips it
                // when it is first.
                if (tab.Id == SideBarTabId.COMMON_QUESTIONS && !SharedUserConfig.HasConfirmedTransfer)
                    mNavigationList.Insert(0, tab);
                else
                    mNavigationList.Add(tab);
            }

            foreach (var tab in mNavigationList)
            {
                var navTabLayout = new NavigationTabLayout(this, mNavigationList, tab);
                mTabList.AddView(navTabLayout.View);
                // Each tab view closes the previously expanded sub-menu before recording itself,
                // which keeps only one sub-menu open.
                navTabLayout.OnOpenSubMenu += () =>
                {
                    if (mCurrentTabOpened != null && mCurrentTabOpened != navTabLayout)
                        mCurrentTabOpened.CloseSubMenu();

                    mCurrentTabOpened = navTabLayout;
                };

                // A tap logs the selection, closes the drawer and shows the tapped item; the item
                // may be a sub-tab, which GetNavigationTabFromId also resolves.
                navTabLayout.OnClick += item =>
                {
                    SidebarTracker.OnItemSelected(item.Id);
                    CloseDrawer();
                    ChangeFragment(item.Id);
                };
            }
        }

        /// <summary>
        /// Public entry point that records the change in the back history. A tabIndex of -1 means
        /// no page was chosen; for my-money ids ChangeFragment then derives the page through
        /// GetIndexFromSideBarId.
        /// </summary>
        public void ChangeFragment(SideBarTabId fragmentId, int tabIndex = -1)
        {
            ChangeFragment(fragmentId, tabIndex, true, null);
        }

        /// <summary>
        /// Same as the overload above, but hands the new fragment, cast to T, to onFragmentCreated.
        /// The callback is not run when the same tabbed host is already shown and only its page
        /// changes.
        /// </summary>
        public void ChangeFragment<T>(SideBarTabId fragmentId, Action<T?> onFragmentCreated, int tabIndex = -1)
        {
            ChangeFragment(fragmentId, tabIndex, true, fragmentCreated => onFragmentCreated(fragmentCreated.Cast<T>()));
        }

        private void OnFragmentBackPressedRequested()
        {
            // With one entry left there is nothing to go back to, so the app is minimized instead.
            if (mFragmentStack.Count() == 1)
            {
                MinimizeApp();
                return;
            }

            // Shows the entry returned by Peek(2) with shouldAddOnBackstack false, so it is not
            // pushed again, then pops the current top.
            var (id, tabIndex) = (mFragmentStack.Count() < 2
                ? mFragmentStack.Peek()
                : mFragmentStack.Peek(2));

            ChangeFragment(id, tabIndex, false, null);
            mFragmentStack.Pop();
        }

        /// <summary>
        /// Called when the user changes any fragment ViewPager selected page.
        /// </summary>
        /// <param name="index">The new index selected.</param>
        public void OnPageChanged(int index)
        {
            // Keeps the id on top and replaces only its page index, so back navigation returns to
            // the page last viewed. Requires at least one entry; it is called through the
            // TabbedFragmentCallback set in ChangeFragment.
            var (id, _) = mFragmentStack.Pop();
            mFragmentStack.Push((id, index));
        }

        /// <summary>
        /// Changes the current displayed fragment to the specified.
        /// </summary>
        /// <param name="sideBarTabId">The fragment that will be displayed.</param>
        /// <param name="tabIndex">The tab index that will be displayed (only used at tabbed fragments).</param>
        /// <param name="shouldAddOnBackstack">Indicates if the specified sideBarTabId will be added on the back stack.</param>
        /// <param name="onFragmentCreated">Action to be called when the fragment is created.</param>
        private void ChangeFragment(SideBarTabId sideBarTabId, int tabIndex, bool shouldAddOnBackstack, Action<object?>? onFragmentCreated)
        {
            // The work is posted to the main thread and not awaited, so callers may return before
            // the fragment is shown.
            MainThread.InvokeOnMainThreadAsync(() =>
            {

                // Covers calls that arrive before SetupConfigs has built the tabs.
                if (mNavigationList == null)
                    BuildNavigationList(false);

                var selectedTab = GetNavigationTabFromId(sideBarTabId);
                // An id that matches no drawer tab or sub-tab is reported, and the default
                // fragment opens instead.
                if (selectedTab == null)
                {
                    MobileAlertManager.Alert(nameof(NavigationActivity) + "." + nameof(ChangeFragment), "SideBarTab não encontrada! " + sideBarTabId);
                    OpenDefaultFragment();
                    return;
                }

                CloseDrawer();
                // A my-money id with no page chosen gets its page from GetIndexFromSideBarId; for
                // example, TRANSFER gives 1.
                if (sideBarTabId.IsMyMoney() && tabIndex == -1)
                {
                    tabIndex = GetIndexFromSideBarId(sideBarTabId);
                }

                MobileAlertManager.TrackAction(nameof(NavigationActivity), $"{nameof(ChangeFragment)} -> {sideBarTabId} - {tabIndex}");
                // GetFragmentFromId returns null for ids that launch another screen, a web page or
                // the logout dialog; those stop here without changing the title or the back
                // history.
                var fragment = GetFragmentFromId(sideBarTabId).Cast<BaseFragment>();
                if (ObjectUtils.IsNull(fragment))
                    return;

                // Tabbed hosts report page changes back through OnPageChanged, so the stack keeps
                // the visible page.
                if (fragment is BaseTabbedHostFragment)
                    ((BaseTabbedHostFragment)fragment).TabbedFragmentCallback = this;

                // When the top of the history is this id (or both are my-money ids) and the shown
                // fragment is a tabbed host, only its page is switched; the fragment just created
                // is discarded.
                if (IsOpeningTheSameFragment(sideBarTabId) && CurrentFragment is ITabbedHostFragment currentTabbedHostFragment)
                {
                    currentTabbedHostFragment.OnTabChangedRequested(tabIndex);
                }
                else
                {
                    // The tab's title resource becomes both the fragment tag and the toolbar
                    // title. A page is requested only after SetFragment, and only when one was
                    // given.
                    SetFragment(fragment, AndroidString.Get(selectedTab.GetTitle<int>()));
                    onFragmentCreated?.Invoke(fragment);

                    if (fragment is ITabbedHostFragment tabbedHostFragment && tabIndex != -1)
                        tabbedHostFragment.OnTabChangedRequested(tabIndex);
                }

                // Back navigation passes false here, so the entry it restores is not pushed a
                // second time.
                if (shouldAddOnBackstack)
                    AddFragmentOnStack(sideBarTabId, tabIndex);
            });
        }

        /// <summary>
        /// Shows a fragment made by the caller (ActivityUtils' fragment changes) rather than one
        /// named by a side bar tab; the back history keeps the tab that was on top unless
        /// shouldRemoveAllPreviousFragments, which leaves only that one.
        /// </summary>
        public void ChangeFragment(BaseFragment fragment, int enterAnimation = -1, int exitAnimation = -1, bool shouldRemoveAllPreviousFragments = false)
        {
            // Passing null pops the history down to its first entry, because no entry's id equals
            // null.
            if (shouldRemoveAllPreviousFragments)
                mFragmentManager.PopBackStackWhileMatching(null);

            // Reuses the current toolbar title as tag and title. mFragmentStack is not pushed, so
            // back navigation returns to the tab on top.
            SetFragment(fragment, SupportActionBar?.Title);
        }

        /// <summary>
        /// Creates a new wrapper on every access; it holds only the activity, so any instance
        /// behaves the same.
        /// </summary>
        public NavigationFragmentManager mFragmentManager => new NavigationFragmentManager(this);

        /// <summary>
        /// The fragment changes ActivityUtils asks of this screen by fragment type or tag.
        /// </summary>
        public class NavigationFragmentManager
        {
            private readonly NavigationActivity mActivity;

            public NavigationFragmentManager(NavigationActivity activity)
            {
                mActivity = activity;
            }

            /// <summary>
            /// Drops the back history above the given tab (all but the first entry when none).
            /// </summary>
            public void PopBackStackWhileMatching(SideBarTabId? sideBarTabId)
            {
                // Never pops the last entry, so the root tab stays. For example, a history of four
                // entries with no match keeps only the bottom one.
                while (mActivity.mFragmentStack.Count > 1 && mActivity.mFragmentStack.Peek().id != sideBarTabId)
                    mActivity.mFragmentStack.Pop();
            }

            public void ShowHideFragment(Type fragmentType, string parentFragment, Bundle arguments)
            {
                // fragmentType needs a public parameterless constructor. The arguments are copied
                // into a new Bundle, and parentFragment becomes the tag and the toolbar title.
                var fragment = (BaseFragment)Activator.CreateInstance(fragmentType);
                fragment.Arguments = new Bundle(arguments);
                mActivity.SetFragment(fragment, parentFragment);
            }

            public void ShowHideParentAndChild(BaseFragment parent, BaseFragment child, string parentTag)
            {
                // Only the child is shown; parent is not used, and parentTag serves as both tag
                // and title.
                mActivity.SetFragment(child, parentTag);
            }

            public Fragment GetFragment(string tag, bool includeChildren)
            {
                // Searches the activity's fragment manager first. If that finds nothing and
                // includeChildren is true, it searches the current fragment's child manager.
                // Returns null when neither has the tag.
                var fragment = mActivity.SupportFragmentManager.FindFragmentByTag(tag);
                return fragment ?? (includeChildren ? mActivity.CurrentFragment?.ChildFragmentManager.FindFragmentByTag(tag) : null);
            }
        }

        /// <summary>
        /// For the same tab (or two my-money ids), replaces the top entry, keeping its id and
        /// taking the new index: top (A, 0) opened again with A and index 2 becomes (A, 2).
        /// Otherwise it pushes a new entry.
        /// </summary>
        private void AddFragmentOnStack(SideBarTabId sideBarTabId, int tabIndex)
        {
            if (IsOpeningTheSameFragment(sideBarTabId))
            {
                var (tabId, tabId1) = mFragmentStack.Peek();
                tabId1 = tabIndex;
                mFragmentStack.Pop();
                mFragmentStack.Push((tabId, tabId1));
            }
            else
            {
                mFragmentStack.Push((sideBarTabId, tabIndex));
            }
        }

        private bool IsOpeningTheSameFragment(SideBarTabId sideBarTabId)
        {
            // An empty history counts as a different fragment.
            if (mFragmentStack.Count == 0)
                return false;

            var (id, _) = mFragmentStack.Peek();
            // Any two my-money ids count as the same, because a single MyMoneyFragment shows them
            // all as pages.
            return id == sideBarTabId || id.IsMyMoney() && sideBarTabId.IsMyMoney();
        }

        private void SetFragment(Fragment fragment, string? title)
        {
            var name = CurrentFragment?.Class?.SimpleName;

            try
            {
                // The first fragment is added into the empty container and later ones replace it.
                // CommitAllowingStateLoss lets the commit go through even after the activity's
                // state has been saved.
                if (CurrentFragment == null)
                {
                    this.SupportFragmentManager
                        .BeginTransaction()
                        .Add(Resource.Id.nav_layout_content, fragment, title)
                        .CommitAllowingStateLoss();
                }
                else
                {
                    this.SupportFragmentManager
                        .BeginTransaction()
                        .Replace(Resource.Id.nav_layout_content, fragment, title)
                        .CommitAllowingStateLoss();
                }

                // CurrentFragment changes only after the commit call returns. Its
                // ShouldShowGarmeroLogoOnToolbar decides between showing the logo with an empty
                // title and showing the given title.
                CurrentFragment = fragment.Cast<BaseFragment>();
                GarmeroToolbar!.SetGarmeroLogoVisible(CurrentFragment!.ShouldShowGarmeroLogoOnToolbar);

                if (CurrentFragment.ShouldShowGarmeroLogoOnToolbar)
                    SupportActionBar!.Title = string.Empty;
                else
                    SupportActionBar!.Title = title;
            }
            catch (System.Exception ex)
            {
                // Reports the old and new fragment class names; if the failure came before the
                // assignment, CurrentFragment keeps the previous fragment.
                MobileAlertManager.Alert(ex, "CFragmentFHome() - From " + name + " To " + fragment?.Class?.SimpleName);
            }
        }

        /// <summary>
        /// Maps my-money ids to MyMoneyFragment pages: EXTRACT gives 0, TRANSFER 1, BILL 2, and any
        /// other id 3.
        /// </summary>
        private int GetIndexFromSideBarId(SideBarTabId sideBarTabId)
        {
            if (sideBarTabId == SideBarTabId.EXTRACT)
            {
                return 0;
            }
            else if (sideBarTabId == SideBarTabId.TRANSFER)
            {
                return 1;
            }
            else if (sideBarTabId == SideBarTabId.BILL)
            {
                return 2;
            }

            return 3;
        }

        private SideBarTab? GetNavigationTabFromId(SideBarTabId id)
        {
            try
            {
                // Searches the top-level tabs first, then the sub-tab lists. Single throws unless
                // exactly one sub-tab list contains the id. That throw, like any other failure, is
                // caught here: the method reports every tab id with its sub-tab ids and the
                // serialized modules, then returns null.
                return mNavigationList.Find(tab => tab.Id == id)
                       ?? mNavigationList.Where(tab => tab.SubTabs.Count > 0).Select(tab => tab.SubTabs).ToList().Single(subTabs => subTabs.Any(subTab => subTab.Id == id)).Find(subTab => subTab.Id == id);
            }
            catch (System.Exception ex)
            {
                string listDumb = ex.Message + " -> ";
                if (ObjectUtils.IsNotNull(mNavigationList))
                {
                    try
                    {
                        mNavigationList.ForEach(x =>
                        {
                            listDumb += x.Id.ToString() + " (";
                            if (x.SubTabs?.Count > 0)
                            {
                                x.SubTabs.ForEach(p => { listDumb += p.Id.ToString() + ", "; });
                            }

                            listDumb += ") - ";
                        });
                    }
                    catch (System.Exception exc)
                    {
                        listDumb += exc.Message;
                    }
                }
                else
                {
                    listDumb += " List null: " + ex.StackTrace;
                }

                MobileAlertManager.Alert(nameof(GetNavigationTabFromId) + " - " + id, MobileAlertManager.ValidateParameters(listDumb, UserSharedSettings.Modules.TrySerializeObject()));
            }

            return null;
        }

        /// <summary>
        /// Maps a tab id to a new fragment instance. Some ids perform an action instead and fall
        /// through to null: COMMON_QUESTIONS and SEGUNDA_VIA open a web view, CHARGE_NOW,
        /// CREATE_CAMPAIGN and WIZARD start another flow, and LOGOUT asks for confirmation. The
        /// checks run in order, so an id matched earlier wins over the IsMyMoney group.
        /// </summary>
        private Fragment? GetFragmentFromId(SideBarTabId id)
        {
            if (id == SideBarTabId.COMMON_QUESTIONS)//Ajuda
            {
                SegmentManager.Track(AnalyticsEvents.CommonQuestionsClick);
                
                WebViewActivity.Start(this, AndroidString.Get(Resource.String.invoice_fragment_text_common_questions), GarmeroInfo.CommonQuestionsUrl, false, 450, false);
            }

            if (id == SideBarTabId.DASHBOARD)//Dashboard
                return new DashboardFragment();

            if (id == SideBarTabId.HOME)//Home
                return new HomeFragment();

            if (id == SideBarTabId.PIX)//Pix
                return new PixIndexFragment();

            if (id == SideBarTabId.CUSTOMER_INDEX)//Minhas cobranças e Clientes
                return new CustomerListFragment();

            if (id == SideBarTabId.CREDIT_BUREAU_REPORT_INDEX)//Consulta de CPF
                return new CreditBureauReportIndexFragment();

            if (id == SideBarTabId.CHARGE_NOW)//Cobrar Agora
                ChargeNowActivity.Start(this, false);

            if (id == SideBarTabId.CREATE_CAMPAIGN)
                Garmero.Droid.Views.PaymentCampaign.Request.PaymentCampaignRequestHelper.OpenRequestWizard(this, false);

            if (id == SideBarTabId.PAYMENT_CAMPAIGN)
                return new Garmero.Droid.Views.PaymentCampaign.Detail.Fragments.PaymentCampaignListFragment();

            if (id == SideBarTabId.PAYMENT_DUNNING)
                return new PaymentDunningFragment();
            if (id == SideBarTabId.ANTICIPATION)
                return new AnticipationFragment();

            if (id == SideBarTabId.INSTALLMENT)
                return new InstallmentFragment();

            if (id == SideBarTabId.WIZARD)
                WizardUtils.StartWizardActivity(this);

            if (id == SideBarTabId.PAYMENT_ALL)
                return new PaymentFragment();

            // The three PAYMENT_ variants share PaymentFragment and differ only in the charge type
            // set before it is shown.
            if (id == SideBarTabId.PAYMENT_DETACHED)
            {
                var fragment = new PaymentFragment();
                fragment.SetChargeType(ChargeTypeEnum.DETACHED);
                return fragment;
            }

            if (id == SideBarTabId.PAYMENT_SUBSCRIPTION)
            {
                var fragment = new PaymentFragment();
                fragment.SetChargeType(ChargeTypeEnum.RECURRENT);
                return fragment;
            }

            if (id == SideBarTabId.PAYMENT_INSTALLMENT)
            {
                var fragment = new PaymentFragment();
                fragment.SetChargeType(ChargeTypeEnum.INSTALLMENT);
                return fragment;
            }

            if (id.IsMyMoney())
                return new MyMoneyFragment();

            if (id == SideBarTabId.SUBSCRIPTION)
                return new SubscriptionFragment();

            if (id == SideBarTabId.INFORMATIONS)
                return new InformationFragment();

            if (id == SideBarTabId.DOCUMENT)
                return new DocumentFragment();

            if (id == SideBarTabId.CHANGE_PASSWORD)
                return new ChangePasswordFragment();

            if (id == SideBarTabId.CRITICAL_ACTION)
                return new CriticalActionHostFragment();

            if (id == SideBarTabId.CUSTOMIZATION)
                return new CustomizationFragment();

            if (id == SideBarTabId.CUSTOMER_INVOICE)
                return new InvoiceHostFragment();

            if (id == SideBarTabId.SEGUNDA_VIA)
            {
                WebViewActivity.Start(this, AndroidString.Get(Resource.String.segunda_via_title), GarmeroInfo.SegundaViaUrl, true, 0, false);
            }

            if (id == SideBarTabId.REFERRAL)
                return new ReferralFragment();

            if (id == SideBarTabId.HELP_CENTER)
                return new HelpCenterFragment();

            if (id == SideBarTabId.DELETE_ACCOUNT)
                return new DeleteAccountFragment();
            
            if (id == SideBarTabId.SYS_ADMIN)
                return new SysAdminActionsFragment();

            if (id == SideBarTabId.LOGOUT)
                MessageLogout();

            return null;
        }

        public void OpenDefaultFragment()
        {
            if (mNavigationList == null)
                BuildNavigationList(false);

            // The default is HOME under the B variant of the home A/B test, and DASHBOARD
            // otherwise.
            var defaultFragment = AbTestService.HasHomeBVariant() ? SideBarTabId.HOME : SideBarTabId.DASHBOARD;
            // Only when the default id is missing from the top-level tabs and CUSTOMER_INDEX is
            // present does the customer list open. In every other case, including when the default
            // is present, the tab from GetFirstSideBarTab opens.
            if (mNavigationList.All(arg => arg.Id != defaultFragment))
            {
                if (mNavigationList.Any(arg => arg.Id == SideBarTabId.CUSTOMER_INDEX))
                {
                    var customerItem = mNavigationList.Single(arg => arg.Id == SideBarTabId.CUSTOMER_INDEX);
                    ChangeFragment(customerItem.Id);
                    return;
                }
            }

            ChangeFragment(GetFirstSideBarTab().Id);
        }

        private SideBarTab GetFirstSideBarTab()
        {
            // Skips COMMON_QUESTIONS when BuildNavigationList moved it to the front. First()
            // throws on an empty list, and index 1 requires a second tab.
            if (mNavigationList.First().Id == SideBarTabId.COMMON_QUESTIONS)
                return mNavigationList[1];

            return mNavigationList[0];
        }

        private void CloseDrawer()
        {
            mDrawerLayout.CloseDrawers();
        }

        private bool IsDrawerOpened()
        {
            return mDrawerLayout.IsDrawerOpen(GravityCompat.Start);
        }

        private void SaveFirebaseToken()
        {
            // Throttled: after one call, further calls do nothing until the callback scheduled
            // with 1000 resets the flag. The token refresh itself runs on the UI thread.
            if (!mCanSaveAgain)
                return;
            mCanSaveAgain = false;

            ActionUtils.RunAfter(() => mCanSaveAgain = true, 1000);

            RunOnUiThread(async () => await FirebaseCore.RefreshFirebaseTokenIfNecessary());
        }

        private void MessageLogout()
        {
            // Asks for confirmation; OK logs out, and Cancel only dismisses the dialog.
            var dialog = MaterialDialogManager.Create(this, "Sair", "Tem certeza que deseja sair?");
            dialog.SetPositiveButton(Resource.String.ok, (sender, e) => Logout());
            dialog.SetNegativeButton(Resource.String.cancel, () => DialogUtils.TryDismiss(dialog));
        }

        private void Logout()
        {
            // Records the logout as requested by the user, forces the logout, then applies the
            // same fade transition used on entry.
            MobileAlertManager.TrackAction(nameof(NavigationActivity) + "." + nameof(Logout), "Logout solicitado pelo usuário");
            GarmeroAndroid.ForceLogout();
            this.OverridePendingTransition(Resource.Animation.fade_scale_enter, Resource.Animation.fade_scale_exit);
        }

        #region Overridden Events

        public override void OnHomeButtonClick()
        {
            try
            {
                // A fragment implementing IOnHomeButtonClickListener can veto the action: if
                // OnHomeClick returns false, the method returns before opening the drawer and
                // before base.OnHomeButtonClick runs.
                var fragmentOnHomeButtonClickListener = CurrentFragment as IOnHomeButtonClickListener;
                if (fragmentOnHomeButtonClickListener != null && !fragmentOnHomeButtonClickListener.OnHomeClick())
                    return;

                Keyboard.Hide(View);
                mDrawerLayout.OpenDrawer(GravityCompat.Start);
            }
            catch (System.Exception ex)
            {
                MobileAlertManager.Alert(ex, nameof(NavigationActivity) + "." + nameof(OnHomeButtonClick));
            }

            base.OnHomeButtonClick();
        }

        public override void OnBackPressed()
        {
            try
            {
                // An open drawer is closed first, and that press goes no further.
                if (IsDrawerOpened())
                {
                    CloseDrawer();
                    return;
                }

                // With no fragment shown, the app is minimized.
                if (CurrentFragment == null)
                    MinimizeApp();

                // Only a fragment that implements IOnBackPressedListener and returns true lets the
                // back history step back; base.OnBackPressed is not called on any path.
                if (CurrentFragment is IOnBackPressedListener fragmentOnBackPressedListener && fragmentOnBackPressedListener.OnBackPressed())
                    OnFragmentBackPressedRequested();
            }
            catch (System.Exception ex)
            {
                MobileAlertManager.Alert(ex, nameof(OnBackPressed) + " - " + CurrentFragment?.Class?.SimpleName, MobileAlertManager.ValidateParameters(GarmeroAndroid.NavigationActivityInstance));
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Every resume attempts a token refresh, subject to SaveFirebaseToken's throttle.
            SaveFirebaseToken();
        }

        protected override void OnSaveInstanceState(Bundle? outState)
        {
            // Only records the event.
            MobileAlertManager.TrackAction(nameof(NavigationActivity), nameof(OnSaveInstanceState));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            MobileAlertManager.TrackAction(nameof(NavigationActivity), nameof(OnDestroy));
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            MobileAlertManager.TrackAction(nameof(NavigationActivity), nameof(OnRestart));
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent? data)
        {
            // The current fragment receives the result first, if it implements IOnActivityResult.
            var fragmentOnActivityResult = CurrentFragment as IOnActivityResult;
            fragmentOnActivityResult?.OnActivityResult(requestCode, resultCode, data);

            // A true SHOULD_UPDATE_NAVIGATION_LIST_PARAM extra rebuilds the tabs but keeps the
            // back history; if token configuration is showing, the critical action screen replaces
            // it.
            if (IntentUtils.GetBooleanExtra(data, SHOULD_UPDATE_NAVIGATION_LIST_PARAM))
            {
                BuildNavigationList(true);

                if (CurrentFragment is TokenConfigurationFragment)
                    ChangeFragment(SideBarTabId.CRITICAL_ACTION);
            }

            base.OnActivityResult(requestCode, resultCode, data);
        }

        public override void OnDialogResult(Result result, Bundle? extras)
        {
            // Dialog results go only to the current fragment, if there is one.
            CurrentFragment?.OnDialogResult(result, extras);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            var fragmentOnRequestPermissionsResultListener = CurrentFragment as IOnRequestPermissionsResultListener;
            if (fragmentOnRequestPermissionsResultListener != null)
            {
                // Only the first grant result reaches the fragment; an empty array is passed on as
                // Denied.
                Permission grantedPermission = Permission.Denied;
                if (grantResults.Length > 0)
                    grantedPermission = grantResults[0];

                fragmentOnRequestPermissionsResultListener.OnRequestPermissionsResult(requestCode, permissions, grantedPermission);
            }

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public FrameLayout GetRootBackground()
        {
            // Returns the root frame of the layout.
            return FindViewById<FrameLayout>(Resource.Id.nav_layout_reference)!;
        }

        #endregion
    }
}
