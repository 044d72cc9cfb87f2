/*
 * Drives the dashboard screen: it loads statistics from the dashboard API using the filter values
 * kept in searchMap, then fills the balance, revenue, payment and customer cards, shows one
 * banner, the card promotion and the prepaid card list. OnCreateView finds the views, wires the
 * filter, pager, refresh and click callbacks, and starts the first load through RequestStatistics.
 * Pull-to-refresh, filter apply, the loading retry, activity results and dialog results all go
 * back through RequestStatistics, which runs RequestStatisticsAsync on the UI thread. State shared
 * across these paths is searchMap for the filter, dashboardModel for the last successful response,
 * and cardCanUpdate, which stops overlapping card-list rebuilds. Taps on the card sections open
 * the payment or customer list with the period taken from the filter.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using AndroidX.ViewPager.Widget;
using GarmeroBase.Components.Filter.Adapters;
using System;
using System.Linq;
using System.Threading.Tasks;
using Garmero.Droid.Components.CustomViews;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Managers;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Utils.Views.LayoutParams;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.TokenApp.Views;
using Garmero.Droid.Views.Home.Adapters;
using Garmero.Droid.Views.Home.Views;
using Garmero.Droid.Views.LayoutParams;
using Plugin.CurrentActivity;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment.Trackers;

namespace Garmero.Droid
{
    /// <summary>
    /// Registers the type in the Android manifest as an activity with the label Dashboard and an
    /// unspecified screen orientation.
    /// </summary>
    [Activity(Label = "Dashboard", Name = "DashboardFragment", ScreenOrientation = ScreenOrientation.Unspecified)]
    public class DashboardFragment : BaseFragment, SwipeRefreshLayout.IOnRefreshListener, View.IOnClickListener
    {
        /// <summary>
        /// False while RetrieveGarmeroCards is running, so a second load that starts meanwhile
        /// skips the card list. It is set back to true when the listing ends, and also in
        /// OnActivityResult when an update is requested.
        /// </summary>
        private bool cardCanUpdate = true;
        /// <summary>
        /// A copy of the last successful dashboard response. It is null until the first load
        /// succeeds, and OnCreateMenu reports it when an error occurs.
        /// </summary>
        private DashboardModel dashboardModel;

        private TextView currentBalance;
        private TextView expectedValue;
        private TextView confirmedValue;
        private TextView receivedValue;
        private TextView clientesEmDia;
        private TextView defaulterCustomers;
        private TextView expectedPaymentsCountText;
        private TextView overduePaymentsCountText;
        private TextView receivedPaymentsCountText;

        private SwipeRefreshLayout swipeRefreshLayout;
        private GarmeroLoadingLayout loadingLayout;
        private HorizontalDots horizontalDots;
        private ViewPager viewPager;
        private GarmeroFilter garmeroFilter;
        private Clans.Fab.FloatingActionMenu fabMenu;
        private LinearLayout linearLayout;
        private LinearLayout currentBalanceLayout;
        private LinearLayout cardList;

        private ToolbarNotificationBuilder mToolbarNotificationBuilder;
        private TokenAppNotificationBuilder mTokenAppNotificationBuilder;

        private ImageView helpIcon;
        private FrameLayout cardCustomers;
        private FrameLayout cardRevenues;
        private FrameLayout cardPayments;

        private LinearLayout expectedView;
        private RelativeLayout confirmedView;
        private LinearLayout receivedView;

        private LinearLayout expectedPaymentsView;
        private LinearLayout overduePaymentsView;
        private LinearLayout receivedPaymentsView;

        private LinearLayout customerInDayView;
        private LinearLayout customerDefaulterView;

        private InternalOnboarding mInternalOnboarding;
        private GarmeroCardPromotionView mGarmeroCardPromotionView;
        private DashboardTokenAppView mDashboardTokenAppView;
        private CriticalActionsBannerView mCriticalActionsBannerView;
        /// <summary>
        /// Filter values sent with every dashboard request. OnApplyFilter adds to it and
        /// OnResetFilter empties it.
        /// </summary>
        private Map searchMap;
        private Card cardMyCards;

        private NavigationActivity mNavigationActivity;
        private InitialDialogManager mInitialDialogManager;

        protected override int LayoutResource => Resource.Layout.fragment_dashboard;
        private static bool showCriticalActionDialog = true;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The cast needs the host to be a NavigationActivity; any other host throws an
            // InvalidCastException here.
            mNavigationActivity = (NavigationActivity)Activity;
            // A new empty map each time the view is created, so a recreated view starts with no
            // filter.
            searchMap = new Map();

            currentBalanceLayout = view.FindViewById<LinearLayout>(Resource.Id.linear_balance);

            cardCustomers = view.FindViewById<FrameLayout>(Resource.Id.card_customers);
            cardRevenues = view.FindViewById<FrameLayout>(Resource.Id.card_revenues);
            cardPayments = view.FindViewById<FrameLayout>(Resource.Id.card_payments);

            currentBalance = view.FindViewById<TextView>(Resource.Id.dashboard_balance);
            expectedValue = view.FindViewById<TextView>(Resource.Id.dashboard_expected_value);
            confirmedValue = view.FindViewById<TextView>(Resource.Id.dashboard_confirmed_value);
            receivedValue = view.FindViewById<TextView>(Resource.Id.dashboard_receivedValue);

            clientesEmDia = view.FindViewById<TextView>(Resource.Id.dashboard_clientsInDay);
            expectedPaymentsCountText = view.FindViewById<TextView>(Resource.Id.dashboard_expected_payments);
            overduePaymentsCountText = view.FindViewById<TextView>(Resource.Id.dashboard_overduePayments);
            receivedPaymentsCountText = view.FindViewById<TextView>(Resource.Id.dashboard_receivedPayments);
            defaulterCustomers = view.FindViewById<TextView>(Resource.Id.dashboard_defaulter_customers);

            swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.dashboard_swipeRefreshLayout);
            linearLayout = view.FindViewById<LinearLayout>(Resource.Id.dashboard_linear_layout);

            viewPager = view.FindViewById<ViewPager>(Resource.Id.view_pager);
            horizontalDots = view.FindViewById<HorizontalDots>(Resource.Id.horizontal_dots);

            // Views looked up with this as the second argument are the ones OnClick and
            // CardItemClick compare against.
            helpIcon = view.FindViewById<ImageView>(Resource.Id.main_balance_icon_empowered, this);

            loadingLayout = view.FindViewById<GarmeroLoadingLayout>(Resource.Id.dashboard_loading_layout);
            cardList = view.FindViewById<LinearLayout>(Resource.Id.card_list);

            cardMyCards = view.FindViewById<Card>(Resource.Id.my_cards);

            expectedView = view.FindViewById<LinearLayout>(Resource.Id.dashboard_expected_view, this);
            confirmedView = view.FindViewById<RelativeLayout>(Resource.Id.dashboard_confirmed_view, this);
            receivedView = view.FindViewById<LinearLayout>(Resource.Id.dashboard_received_view, this);

            expectedPaymentsView = view.FindViewById<LinearLayout>(Resource.Id.dashboard_expected_payments_view, this);
            overduePaymentsView = view.FindViewById<LinearLayout>(Resource.Id.dashboard_overduePayments_view, this);
            receivedPaymentsView = view.FindViewById<LinearLayout>(Resource.Id.dashboard_receivedPayments_view, this);

            customerInDayView = view.FindViewById<LinearLayout>(Resource.Id.linear_card_item_left, this);
            customerDefaulterView = view.FindViewById<LinearLayout>(Resource.Id.linear_card_item_right, this);

            mInitialDialogManager = new InitialDialogManager(this);

            mInternalOnboarding = view.FindViewById<InternalOnboarding>(Resource.Id.internal_onboarding);
            mInternalOnboarding.SetActivity(Activity);

            mDashboardTokenAppView = this.FindViewById<DashboardTokenAppView>(Resource.Id.dashboard_token_app);
            mCriticalActionsBannerView = this.FindViewById<CriticalActionsBannerView>(Resource.Id.critical_actions_banner);
            mGarmeroCardPromotionView = this.FindViewById<GarmeroCardPromotionView>(Resource.Id.garmero_card_promotion);

            // The promotion's request button switches the host to the CARD tab.
            mGarmeroCardPromotionView.OnRequestGarmeroCardButtonClicked += () =>
            {
                HostActivity.ChangeFragment(SideBarTabId.CARD);
            };

            fabMenu = FabUtils.CreatePaymentCharge(Activity, view, AndroidString.Get(Resource.String.dashboard_fab_new_charge));
            // The new-charge button is hidden for users in the home B variant.
            fabMenu.SetVisible(!AbTestService.HasHomeBVariant());

            // The callback measures the payments card before detaching it, then inserts it at
            // index 0 of the given parent. It sets the view pager to the same height, so the pager
            // pages match the card. The FAB bottom spacing is set last, once the card is in place.
            cardPayments.BuildInBackground(parent =>
            {
                var heightInPx = cardPayments.GetHeightInPx(true);

                cardPayments.DetachFromParent();

                parent.AddView(cardPayments, 0);

                viewPager.SetHeightInPx(heightInPx);
                cardPayments.SetVisible(true);

                fabMenu.SetSpaceBottom(linearLayout);
            });

            garmeroFilter = view.FindViewById<GarmeroFilter>(Resource.Id.garmeroFilter);

            garmeroFilter.IsHiddenFilter = false;

            DashboardFilterAdapter filterAdapter = new DashboardFilterAdapter(garmeroFilter);

            // While the filter panel is open, the FAB and the balance are hidden.
            garmeroFilter.OnFilterOpen = () =>
            {
                fabMenu.SetVisible(false);
                SetCurrentBalanceVisibility(false);
            };


            // On close the FAB always returns. The balance comes back after a 300 ms delay only
            // when no filter is active; while filtering it stays hidden.
            garmeroFilter.OnFilterClose = () =>
            {
                fabMenu.SetVisible(true);

                if (!garmeroFilter.Filtering)
                {
                    ActionUtils.RunAfter(() =>
                    {
                        SetCurrentBalanceVisibility(true);
                    }, 300);
                }
            };

            // When the panel is already hidden, clearing the filter shows the balance at once.
            // When the panel is showing, OnFilterClose decides instead.
            garmeroFilter.OnFilterClear = () =>
            {
                if (!garmeroFilter.IsShowing())
                {
                    SetCurrentBalanceVisibility(true);
                }
            };

            garmeroFilter.SetAdapter(filterAdapter);

            // The adapter's values are merged into searchMap before any network check. When the
            // device is offline only a toast appears, and the stored values are still used by the
            // next refresh.
            filterAdapter.OnApplyFilter = () =>
            {
                searchMap.Add(filterAdapter.GetValues());

                if (ConnectionUtils.IsNetworkAvailable())
                {
                    RequestStatistics();
                }
                else
                {
                    CustomToast.Create(AndroidString.Get(Resource.String.internet_lost_com), ToastLength.Long);
                }
            };

            // Reset only empties the map and starts no request, so the cards keep their figures
            // until the next load.
            filterAdapter.OnResetFilter = () =>
            {
                searchMap.Clear();
            };

            // The pager and the dots stay in sync both ways: swiping moves the dot, and tapping a
            // dot moves the pager with animation.
            viewPager.PageSelected += (sender, e) =>
            {
                horizontalDots.SetDotSelected(e.Position);
            };

            horizontalDots.OnIndexSelected = i =>
            {
                viewPager.SetCurrentItem(i, true);
            };

            // Pull-to-refresh calls OnRefresh on this fragment.
            swipeRefreshLayout.SetOnRefreshListener(this);

            swipeRefreshLayout.SetColorSchemeColors(
                ColorUtils.PRIMARY
            );

            currentBalanceLayout.Click += delegate
            {
                OpenMyMoney();
            };
            mToolbarNotificationBuilder = new ToolbarNotificationBuilder(Activity);
            mTokenAppNotificationBuilder = new TokenAppNotificationBuilder(Activity);

            SetNotificationAlertSize();

            // The loading layout's retry action starts the same load path.
            loadingLayout.OnTryAgainAction = RequestStatistics;

            mNavigationActivity.SetToolbarElevation(0);

            // First load; RequestStatisticsAsync sees the loading layout still in progress, so no
            // progress dialog is created.
            RequestStatistics();

            return view;
        }

        /// <summary>
        /// Without the financial module the balance stays hidden whatever the argument is:
        /// visible=true with no financial module still hides it.
        /// </summary>
        private void SetCurrentBalanceVisibility(bool visible)
        {
            if (!SharedModules.HasFinancial())
            {
                currentBalanceLayout.SetVisible(false);
                return;
            }

            currentBalanceLayout.SetVisible(visible);
        }

        /// <summary>
        /// Starts a load without waiting for it. The async lambda is posted to the UI thread so the
        /// view updates after each await run there. Nothing happens when Activity is null.
        /// </summary>
        private void RequestStatistics()
        {
            Activity?.RunOnUiThread(async () =>
            {
                await RequestStatisticsAsync();
            });
        }

        /// <summary>
        /// When the revenues frame has a child, its first child is treated as a Card. On each
        /// layout change with a width above 0, that width becomes the notification builder's
        /// MinWidth and the third item of the card's margins becomes its MarginRight. Zero widths
        /// from layout passes before sizing are skipped. Any exception, such as a child that is not
        /// a Card, is swallowed so view creation goes on.
        /// </summary>
        private void SetNotificationAlertSize()
        {
            try
            {
                if (cardRevenues.HasChild())
                {
                    Card revenuesCard = cardRevenues.GetChildAt(0).Cast<Card>();
                    revenuesCard.LayoutChange += (a, b) =>
                    {
                        if (revenuesCard.Width > 0)
                        {
                            mToolbarNotificationBuilder.MinWidth = revenuesCard.Width;
                            mToolbarNotificationBuilder.MarginRight = revenuesCard.GetMarginsInPx()
                                .Item3;
                        }
                    };
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Loads the dashboard for the current searchMap and applies it to the screen. It shows a
        /// progress dialog only when this is neither a pull-to-refresh nor the first load, so a
        /// first load shows the loading layout, a swipe shows the spinner, and later reloads show
        /// the dialog. The refresh spinner, dialog and loading layout are closed at the end on both
        /// the success and the failure path.
        /// </summary>
        private async Task RequestStatisticsAsync()
        {
            // Leaves when the fragment is not attached or its views were never created.
            if (!IsAdded || swipeRefreshLayout == null || loadingLayout == null)
            {
                return;
            }

            GarmeroProgressDialog progressDialog = null;

            if (!swipeRefreshLayout.Refreshing && loadingLayout.LoadCompleted)
            {
                progressDialog = GarmeroProgressDialog.Create(this);
            }

            // Sends the accumulated filter values; the await may finish after the user has left
            // the screen.
            ApiGenericRequest ApiGenericRequest = await ApiDashboardActions.Get(searchMap);

            var dashboardModel = (DashboardModel)ApiGenericRequest.ResponseGet;

            if (loadingLayout.GetRequestResponseWithoutFinishLoading(ApiGenericRequest))
            {
                if (!IsAdded || !SharedCurrentUser.Logged)
                {
                    return;
                }

                // The local dashboardModel hides the field, so the response is copied into a new
                // object held by the field, this.dashboardModel.
                this.dashboardModel = new DashboardModel();

                ObjectUtils.Clone(dashboardModel, this.dashboardModel);

                // Stores the activation-request flag in shared user settings.
                UserSharedSettings.CanRequestActivation = this.dashboardModel.ShowActivationRequestMessage;

                // Without an account config an alert with a settings dump is sent and the card
                // list is not fetched. Cards are fetched only when a config exists and its card
                // setting is not disabled.
                if (ObjectUtils.IsNull(UserSharedSettings.AccountConfig))
                {
                    MobileAlertManager.Alert(
                        "DashboardFragment.RequestStatisticsAsync",
                        ServiceLocator.UserSettings.DumpSettings());
                }
                else if (!UserSharedSettings.AccountConfig.GarmeroCardConfig.GarmeroCardDisabled)
                {
                    // Awaited, so the card list is built before the notifications, balance and
                    // banners below.
                    await RetrieveGarmeroCards();
                }

                mInitialDialogManager.Show(this.dashboardModel.NetPromoterScore, this.dashboardModel.IsCustomerAcquisitionChannelAnswerMandatory);
                RetrieveNotifications(this.dashboardModel);
                RetrieveBalance(this.dashboardModel);

                // All four banners are hidden first; at most one of the next three is then shown,
                // in this order of priority: onboarding, then the critical actions banner (never
                // in the home B variant), then the token app view. The card promotion is decided
                // on its own below.
                mInternalOnboarding.SetVisible(false);
                mDashboardTokenAppView.SetVisible(false);
                mGarmeroCardPromotionView.SetVisible(false);
                mCriticalActionsBannerView.SetVisible(false);

                if (mInternalOnboarding.CanShow(this.dashboardModel))
                {
                    mInternalOnboarding.SetVisible(true);
                    mInternalOnboarding.SetDashboardModel(this.dashboardModel);
                }
                else if (mCriticalActionsBannerView.CanShow(this.dashboardModel.CriticalActionInfo) && !AbTestService.HasHomeBVariant())
                {
                    mCriticalActionsBannerView.Set(this.dashboardModel.CriticalActionInfo);
                }
                else if (mDashboardTokenAppView.CanShow(this.dashboardModel.CriticalActionInfo?.AuthorizationDevice, this.dashboardModel.HasAuthorizationDeviceUpdateRequestInAnalysis))
                {
                    mDashboardTokenAppView.Set(this.dashboardModel.CriticalActionInfo.AuthorizationDevice);
                    mDashboardTokenAppView.SetVisible(true);
                }

                if (ProductPromotionService.CanDisplayGarmeroCardPromotionOnDashboard(this.dashboardModel.GarmeroCardPromotionBoxInfo) && !AbTestService.HasHomeBVariant())
                {
                    mGarmeroCardPromotionView.SetVisible(true);
                    mGarmeroCardPromotionView.Init(this.dashboardModel.GarmeroCardPromotionBoxInfo);
                }

                // Tracked only after a successful load.
                OnboardingTracker.DashboardLoaded();
            }
            else if (!loadingLayout.HasNetworkProblem)
            {
                // A failure that is not a network problem goes to ResponseValidator, with
                // RequestStatistics passed as the retry. Network failures are left to the loading
                // layout and its retry action.
                ResponseValidator.Validate(ApiGenericRequest.GarmeroRequest, RequestStatistics);
            }

            swipeRefreshLayout.Refreshing = false;

            DialogUtils.TryDismiss(progressDialog);

            loadingLayout.FinishIfLoadingNotCompleted();
        }
        /// <summary>
        /// Rebuilds the prepaid card list. It returns at once when the fragment is detached, when
        /// the financial module is absent, or when a listing is already running. The rows are
        /// cleared before the request, so old rows disappear even if the request fails. On a failed
        /// response, cardMyCards keeps its current visibility.
        /// </summary>
        private async Task RetrieveGarmeroCards()
        {
            if (!IsAdded)
            {
                return;
            }

            if (!SharedModules.HasFinancial())
            {
                return;
            }

            if (!cardCanUpdate)
            {
                return;
            }

            cardCanUpdate = false;

            cardList.RemoveAllViews();

            var response = await ApiGarmeroCardActions.List(GarmeroCardType.ELO_PREPAID);

            if (response.GetResponse(out ObjectListModel<GarmeroCardModel> objListModel))
            {
                // With no matching card in the response, the whole my-cards section is hidden.
                if (objListModel.Data.Any(card => GarmeroCardTypeMethods.IsAcesso(card.TypeEnum)))
                {
                    await BuildCardList(objListModel);
                }
                else
                {
                    cardMyCards.SetVisible(false);
                }
            }

            cardCanUpdate = true;
        }

        /// <summary>
        /// Shows the section and builds one row for each card whose type passes IsAcesso, sharing
        /// one extra-data object across all rows. The row index comes from the full Data list, so a
        /// row hides its separator line only if it is the last item of Data. For example, with
        /// three cards the one at index 2 hides its line. The loop stops early if the fragment is
        /// detached.
        /// </summary>
        private async Task BuildCardList(ObjectListModel<GarmeroCardModel> objListModel)
        {
            bool isCanceled = false;

            cardMyCards.SetVisible(true);

            GarmeroCardExtraDataModel garmeroCardExtraData = GarmeroCardExtraDataModel.Build(objListModel);

            foreach (GarmeroCardModel garmeroCard in objListModel.Data.Where(card => GarmeroCardTypeMethods.IsAcesso(card.TypeEnum)))
            {
                var index = objListModel.Data.IndexOf(garmeroCard);

                if (!IsAdded)
                {
                    isCanceled = true;
                    break;
                }

                DashboardGarmeroCardView dashboardGarmeroCardView = new DashboardGarmeroCardView(Activity, garmeroCard, garmeroCardExtraData);

                if (index == objListModel.Data.Count - 1)
                {
                    dashboardGarmeroCardView.HideLineView();
                }

                cardList.AddView(dashboardGarmeroCardView);
            }

            // When not cancelled and any row is not yet posted, waits once for 500 ms; it does not
            // check again.
            if (cardList.ToList<DashboardGarmeroCardView>().Any(cardView => !cardView.IsPosted) && !isCanceled)
            {
                await Task.Delay(500);
            }
        }

        /// <summary>
        /// Fills the balance and statistics cards from the model. A negative balance is shown in
        /// red, and zero or above uses the primary colour: -10 is red, 0 is primary. Counts are
        /// shown with ToString, and the accessibility descriptions are built from the text just
        /// shown so they read the same figures. Exceptions are reported instead of thrown.
        /// </summary>
        public void RetrieveBalance(DashboardModel dashboardModel)
        {
            try
            {
                if (!IsAdded)
                {
                    return;
                }

                currentBalance.Text = ValueFormat.FormatWithCurrencySymbol(dashboardModel.CurrentBalance, false);

                if (dashboardModel.CurrentBalance < 0)
                {
                    currentBalance.SetTextColor(Color.Red);
                }
                else
                {
                    currentBalance.SetTextColor(ColorUtils.GetColor(ColorString.PRIMARY));
                }

                expectedValue.Text = ValueFormat.FormatWithCurrencySymbol(dashboardModel.DashboardStatistics.EstimatedPaymentsValue, false);
                confirmedValue.Text = ValueFormat.FormatWithCurrencySymbol(dashboardModel.DashboardStatistics.ConfirmedPaymentsValue, false);
                receivedValue.Text = ValueFormat.FormatWithCurrencySymbol(dashboardModel.DashboardStatistics.ReceivedPaymentsValue, false);

                clientesEmDia.Text = dashboardModel.DashboardStatistics.PayingCustomers.ToString();
                defaulterCustomers.Text = dashboardModel.DashboardStatistics.OverdueCustomers.ToString();

                expectedPaymentsCountText.Text = dashboardModel.DashboardStatistics.EstimatedPayments.ToString();
                overduePaymentsCountText.Text = dashboardModel.DashboardStatistics.OverduePayments.ToString();
                receivedPaymentsCountText.Text = dashboardModel.DashboardStatistics.ReceivedPayments.ToString();

                currentBalanceLayout.ContentDescription = AndroidString.Format(Resource.String.dashboard_accessibility_balance_content, currentBalance.Text);
                cardRevenues.ContentDescription = AndroidString.Format(Resource.String.dashboard_accessibility_revenues_content, expectedValue.Text, confirmedValue.Text, receivedValue.Text);
                cardCustomers.ContentDescription = AndroidString.Format(Resource.String.dashboard_accessibility_customers_content, clientesEmDia.Text, defaulterCustomers.Text);
                cardPayments.ContentDescription = AndroidString.Format(Resource.String.dashboard_accessibility_payments_content, expectedPaymentsCountText.Text, overduePaymentsCountText.Text, receivedPaymentsCountText.Text);

                // Without the financial module, the balance and revenues are hidden and the pager
                // gets a 24 dp top margin in their place.
                if (!SharedModules.HasFinancial())
                {
                    currentBalanceLayout.SetVisible(false);
                    cardRevenues.SetVisible(false);

                    viewPager.SetMarginTopInDp(24);
                }
            }
            catch (Exception excpetion)
            {
                MobileAlertManager.Alert(
                    excpetion,
                    "DashboardFragment.RetrieveBalance()");
            }
        }

        /// <summary>
        /// Passes the register status, the count of notifications not yet shown, and the activation
        /// flag to the toolbar notification builder. A failure is reported with the model and the
        /// builder.
        /// </summary>
        public void RetrieveNotifications(DashboardModel dashboardModel)
        {
            if (!IsAdded)
            {
                return;
            }

            try
            {
                mToolbarNotificationBuilder.Set(dashboardModel.RegisterStatus,
                    dashboardModel.NotificationsNotDisplayedCount,
                    dashboardModel.ShowActivationRequestMessage);
            }
            catch (Exception ex)
            {
                var reportParameters = MobileAlertManager.ValidateParameters(dashboardModel,
                    mToolbarNotificationBuilder);
                MobileAlertManager.Alert(
                    ex,
                    "DashboardFragment.RetrieveNotifications()",
                    reportParameters);
            }
        }

        /// <summary>
        /// Opens the EXTRACT tab only when the device is online; otherwise it shows a toast and
        /// stays on this screen.
        /// </summary>
        public void OpenMyMoney()
        {
            if (!ConnectionUtils.IsNetworkAvailable())
            {
                CustomToast.Create(AndroidString.Get(Resource.String.internet_lost_com), ToastLength.Long);

                return;
            }

            mNavigationActivity.ChangeFragment(SideBarTabId.EXTRACT);
        }

        /// <summary>
        /// No items are added in the home B variant. Otherwise the notification item needs the
        /// financial module, and the token item needs the token-app feature to be allowed. Errors
        /// are reported with dashboardModel, which may still be null, and the base method is called
        /// in every case.
        /// </summary>
        public override void OnCreateMenu(IMenu menu)
        {
            try
            {
                if (!AbTestService.HasHomeBVariant())
                {
                    if (SharedModules.HasFinancial())
                    {
                        mToolbarNotificationBuilder.BuildMenuItem(menu);
                    }

                    if (TokenAppService.CanShowTokenAppFeature())
                    {
                        mTokenAppNotificationBuilder.BuildMenuItem(menu);
                    }
                }
            }
            catch (Exception ex)
            {
                MobileAlertManager.Alert(
                    ex,
                    "DashboardFragment.OnCreateMenu",
                    MobileAlertManager.ValidateParameters(dashboardModel));
            }
            base.OnCreateMenu(menu);
        }

        /// <summary>
        /// When offline only a toast is shown, and the notification builder is not called.
        /// </summary>
        public override bool OnMenuItemSelected(IMenuItem item)
        {
            if (!ConnectionUtils.IsNetworkAvailable())
            {
                CustomToast.Create(Resource.String.no_internet_connection, ToastLength.Long);

                return base.OnMenuItemSelected(item);
            }

            // The item is disabled while the builder handles it and enabled again after 1000 ms,
            // so taps during that second do nothing.
            item.SetEnabled(false);

            mToolbarNotificationBuilder.OnMenuItemSelected(item);

            ActionUtils.RunAfter(() =>
            {
                item.SetEnabled(true);
            }, 1000);

            return base.OnMenuItemSelected(item);
        }

        public override void OnPause()
        {
            // Closes the FAB menu (with true passed to Close) whenever the fragment pauses.
            fabMenu.Close(true);

            base.OnPause();
        }

        /// <summary>
        /// Closes the first open overlay in this order: notifications, filter, FAB. It returns
        /// false when one was closed, and true only when none was open. A null field counts as
        /// closed.
        /// </summary>
        public override bool OnBackPressed()
        {
            if (mToolbarNotificationBuilder != null && mToolbarNotificationBuilder.IsOpened)
            {
                mToolbarNotificationBuilder.Close();

                return false;
            }

            if (garmeroFilter != null && garmeroFilter.IsShowing())
            {
                garmeroFilter.Hide();

                return false;
            }

            if (fabMenu != null && fabMenu.IsOpened)
            {
                fabMenu.Close(true);

                return false;
            }

            return true;
        }

        public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // A result that asks for an update allows the card list to be rebuilt, shows the
            // loading layout and reloads.
            if (data != null && data.GetBooleanExtra(BaseCompatActivity.PARAM_UPDATE_NECESSARY, false))
            {
                cardCanUpdate = true;

                loadingLayout.StartLoading();
                RequestStatistics();
            }

            // When the token app was enabled, the options menu is rebuilt and a success snackbar
            // is shown.
            if (IntentUtils.GetBooleanExtra(data, "tokenAppWasEnabled"))
            {
                Activity.InvalidateOptionsMenu();

                GarmeroSnackbar.Build(Activity)
                    .WithText(Resource.String.scan_document_info_added_success)
                    .Show(true);
            }

            base.OnActivityResult(requestCode, resultCode, data);
        }

        /// <summary>
        /// Only an Ok dialog result reloads the dashboard, showing the loading layout first.
        /// </summary>
        public override void OnDialogResult(Result resultCode, Bundle data)
        {
            if (resultCode == Result.Ok)
            {
                loadingLayout.StartLoading();
                RequestStatistics();
            }
        }

        /// <summary>
        /// Called by the swipe layout; the load sees Refreshing as true, so no progress dialog is
        /// added.
        /// </summary>
        public void OnRefresh()
        {
            RequestStatistics();
        }

        /// <summary>
        /// The help icon shows a fixed toast message; every other registered view goes to
        /// CardItemClick.
        /// </summary>
        public void OnClick(View view)
        {
            if (view.Equals(helpIcon))
            {
                CustomToast.Create("Cobranças recebidas via cartão de crédito e boleto aguardando o repasse");

                return;
            }

            CardItemClick(view);
        }

        /// <summary>
        /// Reads the period from the filter adapter once and passes it to the list that opens.
        /// Expected views open all payments with no status; confirmed, received and overdue add
        /// CONFIRMED, RECEIVED and OVERDUE. Views that match none of the fields open nothing.
        /// </summary>
        private void CardItemClick(View view)
        {
            var (startTime, endTime) = garmeroFilter.GetAdapter<DashboardFilterAdapter>().ExtractFilterPeriod();

            if (view.Equals(expectedView) || view.Equals(expectedPaymentsView))
            {
                HostActivity.ChangeFragment<PaymentFragment>(SideBarTabId.PAYMENT_ALL, fragment =>
                {
                    fragment.SetDatePeriodFilter(startTime, endTime);
                });
            }

            if (view.Equals(confirmedView))
            {
                HostActivity.ChangeFragment<PaymentFragment>(SideBarTabId.PAYMENT_ALL, fragment =>
                {
                    fragment.SetDatePeriodFilter(startTime, endTime);
                    fragment.SetFilterStatus(StatusEnum.CONFIRMED);
                });
            }

            if (view.Equals(receivedView) || view.Equals(receivedPaymentsView))
            {
                HostActivity.ChangeFragment<PaymentFragment>(SideBarTabId.PAYMENT_ALL, fragment =>
                {
                    fragment.SetDatePeriodFilter(startTime, endTime);
                    fragment.SetFilterStatus(StatusEnum.RECEIVED);
                });
            }

            if (view.Equals(overduePaymentsView))
            {
                HostActivity.ChangeFragment<PaymentFragment>(SideBarTabId.PAYMENT_ALL, fragment =>
                {
                    fragment.SetDatePeriodFilter(startTime, endTime);
                    fragment.SetFilterStatus(StatusEnum.OVERDUE);
                });
            }

            // The customer list gets false as its first argument for customerInDayView and true
            // for the defaulter view, along with the same period.
            if (view.Equals(customerInDayView))
            {
                HostActivity.ChangeFragment<Views.MyCustomers.Customer.Index.Fragments.CustomerListFragment>(
                    SideBarTabId.CUSTOMER_INDEX, fragment =>
                {
                    fragment.SetDatePeriodFilter(false, startTime, endTime);
                });
            }

            if (view.Equals(customerDefaulterView))
            {
                HostActivity.ChangeFragment<Views.MyCustomers.Customer.Index.Fragments.CustomerListFragment>(
                    SideBarTabId.CUSTOMER_INDEX, fragment =>
                {
                    fragment.SetDatePeriodFilter(true, startTime, endTime);
                });
            }
        }
    }
}
