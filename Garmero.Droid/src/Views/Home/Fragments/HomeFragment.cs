/*
 * The home screen fragment. OnViewCreated finds the child views, wires pull-to-refresh, retry and
 * token unlock to Fetch, and sets chevrons to switch the host's tab, then fetches once. Fetch
 * loads HomeInformations through ApiHomeActions.Get on the main thread, with mIsBusy dropping
 * overlapping calls. On success it stores the response and FillFields hands each part to its child
 * view. On failure it shows a snackbar unless the loading layout reports a network problem. Apart
 * from the two summary cards, every section is filled only when the financial module is present.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Actions.Home;
using Garmero.Core.Models.Home;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Managers;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.Home.Views;
using AndroidX.SwipeRefreshLayout.Widget;

namespace Garmero.Droid.Views.Home.Fragments
{
    public class HomeFragment : BaseFragment
    {
        #region Fields

        /// <summary>
        /// Its GetRequestResponse decides whether a response counts as success. Its retry action
        /// also calls Fetch.
        /// </summary>
        GarmeroLoadingLayout mLoadingLayout;

        SwipeRefreshLayout mSwipeRefreshLayout;

        CheckoutOptionsView mCheckoutOptionsView;

        PromotionsView mPromotionsView;

        AccountBalanceView mAccountBalanceView;

        TokenAppView mTokenAppView;

        GarmeroCardPromotionCardView mGarmeroCardPromotionCardView;

        GarmeroCardsView mGarmeroCardsView;

        InternalOnboardingBannerView mInternalOnboardingBannerView;

        CriticalActionsBannerView mCriticalActionsBannerView;

        TokenAppBannerView mTokenAppBannerView;

        SummaryCardView mReceivingSummaryCardView;

        SummaryCardView mOverdueSummaryCardView;

        ToolbarNotificationBuilder mToolbarNotificationBuilder;

        InitialDialogManager mInitialDialogManager;

        /// <summary>
        /// The last successful response; FillFields reads only from this.
        /// </summary>
        HomeInformations mHomeInformations;

        /// <summary>
        /// This is true while a request is in flight. Every path of the Fetch callback clears it,
        /// including the one for a detached fragment, so later refreshes are not blocked.
        /// </summary>
        bool mIsBusy;

        #endregion

        #region Public Properties

        public override bool ShouldShowGarmeroLogoOnToolbar => true;

        protected override int LayoutResource => Resource.Layout.fragment_home;
        #endregion

        #region CreateView

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // The receivement settings button opens the informations tab in a separate activity.
            ViewUtils.SetOnClickListener(View.FindViewById(Resource.Id.receivement_settings_button), () =>
            {
                FragmentViewActivity.Start(Activity, SideBarTabId.INFORMATIONS);
            });
            mPromotionsView = FindViewById<PromotionsView>(Resource.Id.home_more_services_view);
            mCheckoutOptionsView = FindViewById<CheckoutOptionsView>(Resource.Id.checkout_options_view);
            mAccountBalanceView = FindViewById<AccountBalanceView>(Resource.Id.account_balance_view);
            mSwipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.fragment_swipetoload_newpayment_swiperefreshlayout);
            mTokenAppView = FindViewById<TokenAppView>(Resource.Id.token_app_view);
            // Unlocking the token app reloads the home data, because the shown state depends on
            // it.
            mTokenAppView.OnTokenAppUnlocked = Fetch;
            mSwipeRefreshLayout.Refresh += delegate { Fetch(); };
            mSwipeRefreshLayout.SetColorSchemeColors(ColorUtils.PRIMARY);
            mLoadingLayout = FindViewById<GarmeroLoadingLayout>(Resource.Id.fragment_newpayment_charge_createcharge_loadinglayout);
            // Content stays hidden until the first response arrives.
            mLoadingLayout.SetContentInvisible();
            mLoadingLayout.OnTryAgainAction = Fetch;
            mInternalOnboardingBannerView = FindViewById<InternalOnboardingBannerView>(Resource.Id.account_no_verification_view);
            mCriticalActionsBannerView = FindViewById<CriticalActionsBannerView>(Resource.Id.critical_action_needed_card);
            mTokenAppBannerView = FindViewById<TokenAppBannerView>(Resource.Id.token_app_banner_view);
            mOverdueSummaryCardView = FindViewById<SummaryCardView>(Resource.Id.overdue_summary_cardview);
            mOverdueSummaryCardView.OnChevronClicked = () =>
            {
                // Abre a tela de cobranças com o filtro de vencidas
                HostActivity.ChangeFragment<PaymentFragment>(SideBarTabId.PAYMENT_ALL, (fragment) =>
                {
                    // The overdue filter covers from the same day last month up to today.
                    // AddMonths clamps the day, so on the 31st the start becomes the previous
                    // month's last day.
                    fragment.SetDatePeriodFilter(DateTime.Today.AddMonths(-1), DateTime.Today);
                    fragment.SetFilterStatus(StatusEnum.OVERDUE);
                });
            };
            mReceivingSummaryCardView = FindViewById<SummaryCardView>(Resource.Id.receiving_summary_cardview);
            mReceivingSummaryCardView.OnChevronClicked = () =>
            {
                // Abre a tela do extrato
                HostActivity.ChangeFragment(SideBarTabId.EXTRACT);
            };
            mGarmeroCardPromotionCardView = FindViewById<GarmeroCardPromotionCardView>(Resource.Id.garmero_card_promotion_cardview);
            mGarmeroCardPromotionCardView.OnChevronClicked = () =>
            {
                HostActivity.ChangeFragment(SideBarTabId.CARD);
            };
            mGarmeroCardsView = FindViewById<GarmeroCardsView>(Resource.Id.garmero_cards_view);
            mGarmeroCardsView.OnChevronClicked = () =>
            {
                HostActivity.ChangeFragment(SideBarTabId.CARD);
            };
            mToolbarNotificationBuilder = new ToolbarNotificationBuilder(Activity);
            // These are created before the first Fetch, because FillFields calls the toolbar
            // builder.
            mInitialDialogManager = new InitialDialogManager(this);
            Fetch();
        }

        public override void OnUpdateNecessary()
        {
            base.OnUpdateNecessary();
            // The loading state is shown before refetching. If a fetch is already running, this
            // call returns early and the running request's result is used.
            mLoadingLayout.StartLoading();
            Fetch();
        }

        public override void OnCreateMenu(IMenu item)
        {
            base.OnCreateMenu(item);
            // The notification menu item exists only with the financial module. Item selections
            // are still forwarded to the builder either way.
            if (SharedModules.HasFinancial())
            {
                mToolbarNotificationBuilder.BuildMenuItem(item);
            }
        }

        public override bool OnMenuItemSelected(IMenuItem item)
        {
            mToolbarNotificationBuilder.OnMenuItemSelected(item);
            return base.OnMenuItemSelected(item);
        }
        #endregion

        #region Requests
        void Fetch()
        {
            // Calls made while a request is running are dropped rather than queued.
            if (mIsBusy)
            {
                return;
            }
            mIsBusy = true;
            GarmeroMainThread.InvokeOnMainThread(async () =>
            {
                ApiGenericRequest apiGenericRequest = await ApiHomeActions.Get();
                // If the fragment was detached while waiting, its views are not touched. Only the
                // busy flag is cleared, and the refresh spinner is left as is.
                if (!IsAdded)
                {
                    mIsBusy = false;
                    return;
                }

                if (mLoadingLayout.GetRequestResponse(apiGenericRequest, out HomeInformations homeInformations))
                {
                    mHomeInformations = homeInformations;
                    FillFields();
                }
                else if (!mLoadingLayout.HasNetworkProblem)
                {
                    GarmeroSnackbar.Show(this, apiGenericRequest);
                }
                mIsBusy = false;
                // The pull-to-refresh spinner is stopped after both success and failure.
                mSwipeRefreshLayout.Refreshing = false;
            });
        }
        #endregion

        #region Fill Fields
        void FillFields()
        {
            // The two summary cards are filled on every successful fetch, even without the
            // financial module.
            mOverdueSummaryCardView.Set(
                mHomeInformations.DashboardStatistics.OverdueCustomers,
                mHomeInformations.DashboardStatistics.OverduePayments,
                mHomeInformations.DashboardStatistics.OverduePaymentsValue
            );

            mReceivingSummaryCardView.Set(
                mHomeInformations.DashboardStatistics.PayingCustomers,
                mHomeInformations.DashboardStatistics.ReceivedPayments,
                mHomeInformations.DashboardStatistics.ReceivedPaymentsValue
            );

            // Both banners are hidden first, so after a refresh at most one of them is visible.
            // The critical actions banner takes precedence over the token app banner.
            ViewVisibilityUtils.SetVisible(mCriticalActionsBannerView, false);
            ViewVisibilityUtils.SetVisible(mTokenAppBannerView, false);

            if (SharedModules.HasFinancial())
            {
                mToolbarNotificationBuilder.Set(mHomeInformations.RegisterStatus, mHomeInformations.NotificationsNotDisplayedCount, mHomeInformations.ShouldRequestAccountActivation);

                if (mHomeInformations.RegisterStatus.RegisterIsComplete())
                {
                    if (mCriticalActionsBannerView.CanShow(mHomeInformations.CriticalActionInfo))
                    {
                        mCriticalActionsBannerView.Set(mHomeInformations.CriticalActionInfo);
                    }
                    else if (!TokenAppService.IsSecureDevice() &&
                        SharedModules.HasAdmin())
                    {
                        mTokenAppBannerView.Set(mHomeInformations.CriticalActionInfo?.AuthorizationDevice, mHomeInformations.HasAuthorizationDeviceUpdateRequestInAnalysis);
                    }
                }
                else
                {
                    // An incomplete registration shows the onboarding banner instead; this method
                    // does not hide that banner in the other branch.
                    mInternalOnboardingBannerView.Set(mHomeInformations.RegisterStatus, mHomeInformations.ShouldRequestAccountActivation);
                }

                // The remaining views are filled whatever the registration status, as long as the
                // financial module is present.
                mAccountBalanceView.Set(this, mHomeInformations.AccountBalance);
                mPromotionsView.Set(this, hasCards: mHomeInformations.HasCards);
                mGarmeroCardPromotionCardView.Set(mHomeInformations.GarmeroCardPromotionBoxInfo);
                mGarmeroCardsView.Set(Activity, mHomeInformations.HasCards);
                mCheckoutOptionsView.Set(this);
                mTokenAppView.Set(this, mHomeInformations.CriticalActionInfo);
                // The initial dialogs are passed the NPS data and the mandatory
                // acquisition-channel flag on every successful fetch.
                mInitialDialogManager.Show(mHomeInformations.NetPromoterScore, mHomeInformations.IsCustomerAcquisitionChannelAnswerMandatory);
            }
        }
        #endregion
    }
}
