/*
 * Drives the anticipation tab. ResetAndFetch is triggered by posting, pull-to-refresh, try-again,
 * a forced update and a successful batch result. It first loads the batch anticipation info
 * through Index, and SetAnticipationInfo uses that info to choose which cards and empty states are
 * visible. Only for customers who have already anticipated does it reset the list and page it
 * through List. List uses the adapter's item count as the offset, and the filter writes its values
 * into mSearchMap and restarts paging. Three flags guard against overlapping requests and requests
 * past the last page.
 */
using System.Threading.Tasks;
using Android.Runtime;
using Android.Views;
using AndroidX.SwipeRefreshLayout.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Humanizer;
using Garmero.Droid.Views.Components;
using Garmero.Droid.Components;
using Garmero.Droid.Components.Lists;

namespace Garmero.Droid
{
    public class AnticipationFragment : BaseFragment
    {
        protected override int LayoutResource => Resource.Layout.fragment_anticipation;

        private GarmeroLoadingLayout mGarmeroLoadingLayout;
        private SwipeRefreshLayout mSwipeRefreshLayout;

        private FullScreenEmptyStateView mFullScreenEmptyState;
        private GarmeroButton mFullScreenEmptyStateButton;

        private CardEmptyStateView mCardEmptyStateView;

        private GarmeroManualListView mListViewLayout;

        private AnticipationAdapter mAnticipationAdapter;

        private Card mAnticipationSummaryCard;
        private Card mAnticipationListCard;

        private CardBatchAnticipationInfoView mCardBatchAnticipationInfoView;
        private FullScreenBatchAnticipationInfoView mFullScreenBatchAnticipationInfoView;

        private Android.Widget.TextView mEmptyAnticipationListText;

        /// <summary>
        /// Filter values sent with every List request. The filter's reset clears it, apply merges
        /// the chosen values into it, and a status of ALL is removed.
        /// </summary>
        private readonly Map mSearchMap = new Map();
        private GarmeroFilter mGarmeroFilter;

        /// <summary>
        /// Written by Index through GetRequestResponse and cleared at the start of every
        /// ResetAndFetch. Both the list decision and the batch-anticipation button read it.
        /// </summary>
        private BatchAnticipationInfoModel mCustomerAnticipationInfo;

        /// <summary>
        /// True after each ResetList, then set from each successful page. Once false, List only
        /// hides progress and sends no request.
        /// </summary>
        private bool mHasMore = true;
        /// <summary>
        /// Blocks a second Index while one is in flight; the second call returns immediately
        /// without fetching.
        /// </summary>
        private bool mIsFetching;
        /// <summary>
        /// Blocks overlapping List calls, such as a scroll fetch and a try-again arriving together.
        /// </summary>
        private bool mIsListing;

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mGarmeroLoadingLayout = FindViewById<GarmeroLoadingLayout>(Resource.Id.AnticipationFragmentLoadingLayout);
            // A try-again on the whole screen redoes the full sequence, info first and then the
            // list.
            mGarmeroLoadingLayout.OnTryAgainAction += ResetAndFetch;

            mSwipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.AnticipationsSwipeRefresh);
            mSwipeRefreshLayout.SetColorSchemeColors(ColorUtils.PRIMARY);

            mSwipeRefreshLayout.Refresh += (sender, args) => ResetAndFetch();

            mFullScreenEmptyState = FindViewById<FullScreenEmptyStateView>(Resource.Id.AnticipationsFragmentFullScreenEmptyState);
            mFullScreenEmptyState.SetImage(Resource.Drawable.anticipation_list_empty_state);
            mFullScreenEmptyStateButton = FindViewById<GarmeroButton>(Resource.Id.AnticipationsFragmentFullScreenButtonAction);

            mCardEmptyStateView = FindViewById<CardEmptyStateView>(Resource.Id.AnticipationsFragmentCardEmptyStateView);

            mCardBatchAnticipationInfoView = FindViewById<CardBatchAnticipationInfoView>(Resource.Id.AnticipationsFragmentAnticipationInfoView);
            mCardBatchAnticipationInfoView.OnBatchAnticipationRequested += OpenBatchAnticipationPaymentFilterActivity;

            mFullScreenBatchAnticipationInfoView = FindViewById<FullScreenBatchAnticipationInfoView>(Resource.Id.AnticipationsFragmentFullScreenBatchAnticipationInfoView);
            mFullScreenBatchAnticipationInfoView.OnBatchAnticipationRequested += OpenBatchAnticipationPaymentFilterActivity;

            mAnticipationSummaryCard = FindViewById<Card>(Resource.Id.AnticipationsFragmentAnticipationSummaryCard);
            mAnticipationListCard = FindViewById<Card>(Resource.Id.AnticipationsFragmentAnticipationListCard);
            mAnticipationListCard.RemoveBottomPadding();
            mEmptyAnticipationListText = FindViewById<Android.Widget.TextView>(Resource.Id.EmptyAnticipationsText);

            mAnticipationAdapter = new AnticipationAdapter();

            mListViewLayout = FindViewById<GarmeroManualListView>(Resource.Id.AnticipationFragmentListView);
            mListViewLayout.SetOnItemClickedAction<AnticipationModel>(anticipationModel => AnticipationHelper.ResolveAnticipationActivity(Activity, anticipationModel));
            // The bottom spinner appears only while more pages exist. List is still called
            // otherwise, so it can hide any leftover progress.
            mListViewLayout.OnFetchRequired += () =>
            {
                if (mHasMore)
                {
                    mListViewLayout.ShowBottomProgress();
                }

                GarmeroMainThread.InvokeOnMainThreadAsync(List);
            };
            mListViewLayout.SetAdapter(mAnticipationAdapter);
            mListViewLayout.OnTryAgainAction += () => GarmeroMainThread.InvokeOnMainThreadAsync(List);

            // Declared after the subscriptions above, which C# allows for local functions. If the
            // info is null because a reset cleared it or the fetch failed, it only logs an alert
            // and opens nothing.
            void OpenBatchAnticipationPaymentFilterActivity()
            {
                if (ObjectUtils.IsNull(mCustomerAnticipationInfo))
                {
                    MobileAlertManager.Alert(nameof(AnticipationFragment), "Model nulo");
                    return;
                }

                BatchAnticipationFilterActivity.Start(Activity, mCustomerAnticipationInfo);
            }

            SetupFilter();
        }

        private void SetupFilter()
        {
            mGarmeroFilter = view.FindViewById<GarmeroFilter>(Resource.Id.ListFilter);

            var anticipationFilterAdapter = new AnticipationFilterAdapter(mGarmeroFilter);
            anticipationFilterAdapter.OnResetFilter += mSearchMap.Clear;
            anticipationFilterAdapter.OnApplyFilter = () =>
            {
                // After merging, a status of ALL means "no status filter", so the key is dropped.
                // For example, choosing ALL sends List no status parameter at all.
                mSearchMap.Add(anticipationFilterAdapter.GetValues());

                if (mSearchMap.GetValue<string>("status") == "ALL")
                {
                    mSearchMap.Remove("status");
                }

                // Clearing first makes ItemCount 0, so the filtered request starts at offset 0
                // instead of appending to old results.
                ResetList();
                GarmeroMainThread.InvokeOnMainThreadAsync(List);
            };
            mGarmeroFilter.SetAdapter(anticipationFilterAdapter);

            mAnticipationListCard.SetFilter(mGarmeroFilter);
        }

        public override void OnPosted()
        {
            MobileAlertManager.TrackAction(nameof(AnticipationFragment), nameof(OnPosted));
            ResetAndFetch();
            base.OnPosted();
        }

        private void ResetAndFetch()
        {
            MobileAlertManager.TrackAction(nameof(AnticipationFragment), nameof(ResetAndFetch));

            // Cleared before Index so the check below sees only this round's info. If Index
            // returns early because a fetch is already running, this stays null and this call does
            // not load the list.
            mCustomerAnticipationInfo = null;

            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                await Index();
                // Customers who never anticipated see only the full-screen info panel, so their
                // list is never requested.
                if (ObjectUtils.IsNotNull(mCustomerAnticipationInfo) && mCustomerAnticipationInfo.HasAlreadyAnticipated)
                {
                    MobileAlertManager.TrackAction(nameof(AnticipationFragment), "Index fetched");

                    ResetList();
                    await List();
                }
                else
                {
                    MobileAlertManager.TrackAction(nameof(AnticipationFragment), "Index fetch fail");
                }
            });
        }

        private void ResetList()
        {
            mAnticipationAdapter.Clear();
            // Also sets mHasMore to true, so a list that had reached its end can page again from
            // the start.
            mListViewLayout.StartLoading();
            mHasMore = true;
        }

        private async Task Index()
        {
            if (mIsFetching)
            {
                return;
            }

            mIsFetching = true;
            var response = await ApiAnticipationActions.GetBatchAnticipationInfo();

            // The fragment may have been detached while awaiting, so its views are not touched.
            if (!IsAdded)
            {
                mIsFetching = false;
                return;
            }

            // On success, the model is stored in mCustomerAnticipationInfo and the panels are laid
            // out. On failure, a snackbar is shown only when the loading layout reports no network
            // problem.
            if (mGarmeroLoadingLayout.GetRequestResponse(response, out mCustomerAnticipationInfo))
            {
                SetAnticipationInfo();
            }
            else if (!mGarmeroLoadingLayout.HasNetworkProblem)
            {
                GarmeroSnackbar.Build(this).WithText(response.ErrorMessage).Show(true);
            }

            // Both run on every completed path (the detached one clears only the flag), so the
            // refresh spinner stops and later calls are unblocked.
            mSwipeRefreshLayout.Refreshing = false;
            mIsFetching = false;
        }

        private async Task List()
        {
            // Past the last page, this only stops every spinner and sends no request.
            if (!mHasMore)
            {
                HideAllListProgress();
                return;
            }

            if (mIsListing)
            {
                return;
            }

            mIsListing = true;

            // The offset is the number of rows already loaded. If the page size were 20, the third
            // page would request offset 40 after two full pages.
            var response = await ApiAnticipationActions.List(mAnticipationAdapter.ItemCount, Global.pageSize, mSearchMap);
            if (response.GetResponse<ObjectListModel<AnticipationModel>>(out var list))
            {
                mAnticipationAdapter.Add(list.Data);
                mHasMore = list.HasMore;
                HideAllListProgress();
                // The empty-list text appears only when a successful response leaves no rows at
                // all, for example under a filter with no matches.
                ViewVisibilityUtils.SetVisible(mEmptyAnticipationListText, mAnticipationAdapter.ItemCount == 0);
            }
            else if (mAnticipationAdapter.ItemCount == 0)
            {
                mListViewLayout.NetworkProblem();
                mSwipeRefreshLayout.Refreshing = false;
            }
            else
            {
                HideAllListProgress();
            }

            mIsListing = false;
        }

        /// <summary>
        /// Stops the three spinners the list can show: initial loading, bottom paging and
        /// pull-to-refresh.
        /// </summary>
        private void HideAllListProgress()
        {
            mListViewLayout.FinishLoading();
            mListViewLayout.HideBottomProgress();
            mSwipeRefreshLayout.Refreshing = false;
        }

        /// <summary>
        /// The checks run in order and the first match wins. No payments comes first, then pending
        /// approval, then "cannot anticipate but already has", then "already anticipated", and
        /// finally "never anticipated". Each branch sets the visibility of the panels it uses,
        /// because an earlier run may have left different ones visible.
        /// </summary>
        private void SetAnticipationInfo()
        {
            if (BatchAnticipationHelper.ShouldShowEmptyStateMessageSendPayment(mCustomerAnticipationInfo))
            {
                ViewVisibilityUtils.SetVisible(mAnticipationListCard, false);
                ViewVisibilityUtils.SetVisible(mAnticipationSummaryCard, false);
                ViewVisibilityUtils.SetVisible(mCardBatchAnticipationInfoView, false);
                ViewVisibilityUtils.SetVisible(mFullScreenBatchAnticipationInfoView, false);
                ShowNoPaymentsEmptyState();
                return;
            }

            if (BatchAnticipationHelper.ShouldShowFullScreenEmptyStateMessageSolvePendencies(mCustomerAnticipationInfo))
            {
                ViewVisibilityUtils.SetVisible(mAnticipationListCard, false);
                ViewVisibilityUtils.SetVisible(mAnticipationSummaryCard, false);
                ViewVisibilityUtils.SetVisible(mCardBatchAnticipationInfoView, false);
                ViewVisibilityUtils.SetVisible(mFullScreenBatchAnticipationInfoView, false);
                ShowAccountPendingApprovalFullScreenEmptyState();
                return;
            }

            // The summary and list stay visible so past anticipations remain reachable. The card
            // empty state replaces the batch-anticipation card because new requests are not
            // allowed.
            if (!mCustomerAnticipationInfo.CanAnticipate && mCustomerAnticipationInfo.HasAlreadyAnticipated)
            {
                MobileAlertManager.TrackAction(nameof(AnticipationFragment), "Não pode antecipar agora mais já possui antecipações");
                ViewVisibilityUtils.SetVisible(mAnticipationSummaryCard, true);
                ViewVisibilityUtils.SetVisible(mAnticipationListCard, true);
                ViewVisibilityUtils.SetVisible(mCardBatchAnticipationInfoView, false);
                ViewVisibilityUtils.SetVisible(mFullScreenBatchAnticipationInfoView, false);
                ViewVisibilityUtils.SetVisible(mFullScreenEmptyState, false);
                ShowAccountPendingApprovalCardEmptyState();
                return;
            }

            if (mCustomerAnticipationInfo.HasAlreadyAnticipated)
            {
                MobileAlertManager.TrackAction(nameof(AnticipationFragment), "Já antecipou");
                // The model is set on the card view before it is shown, so the card displays this
                // round's info.
                mCardBatchAnticipationInfoView.SetModel(mCustomerAnticipationInfo);
                ViewVisibilityUtils.SetVisible(mAnticipationSummaryCard, true);
                ViewVisibilityUtils.SetVisible(mAnticipationListCard, true);
                ViewVisibilityUtils.SetVisible(mCardBatchAnticipationInfoView, true);
                ViewVisibilityUtils.SetVisible(mFullScreenBatchAnticipationInfoView, false);
                ViewVisibilityUtils.SetVisible(mFullScreenEmptyState, false);
                ViewVisibilityUtils.SetVisible(mCardEmptyStateView, false);
            }
            else
            {
                MobileAlertManager.TrackAction(nameof(AnticipationFragment), "Nunca antecipou");
                // Only the full-screen info panel is shown here, because ResetAndFetch never loads
                // the list for this case.
                mFullScreenBatchAnticipationInfoView.SetModel(mCustomerAnticipationInfo);
                ViewVisibilityUtils.SetVisible(mFullScreenBatchAnticipationInfoView, true);
                ViewVisibilityUtils.SetVisible(mAnticipationSummaryCard, false);
                ViewVisibilityUtils.SetVisible(mAnticipationListCard, false);
                ViewVisibilityUtils.SetVisible(mCardBatchAnticipationInfoView, false);
                ViewVisibilityUtils.SetVisible(mFullScreenEmptyState, false);
                ViewVisibilityUtils.SetVisible(mCardEmptyStateView, false);
            }
        }

        private void ShowNoPaymentsEmptyState()
        {
            MobileAlertManager.TrackAction(nameof(AnticipationFragment), nameof(ShowNoPaymentsEmptyState));

            ViewVisibilityUtils.SetVisible(mFullScreenEmptyState, true);
            mFullScreenEmptyState.SetTitle(Resource.String.anticipations_do_not_have_payments_title);
            mFullScreenEmptyState.SetBody(Resource.String.anticipations_do_not_have_payments_subtitle);
            mFullScreenEmptyState.SetBodyOnClickListener(() => WebViewHelper.OpenHelpCenterAnticipationSection(Activity));

            mFullScreenEmptyStateButton.SetGarmeroStyle(GarmeroButtonStyle.PINK);
            mFullScreenEmptyStateButton.SetText(Resource.String.anticipations_do_not_have_payments_button_text);
            // This empty state points the user to the wizard instead of to anticipations.
            mFullScreenEmptyStateButton.OnClick = () => WizardUtils.StartWizardActivity(Activity);

            AnticipationTracker.OnRequestAnticipationButtonVisibilityChanged(false, AnticipationButtonDisabledReason.WITHOUT_PAYMENTS_TO_ANTICIPATE);
        }

        private void ShowAccountPendingApprovalFullScreenEmptyState()
        {
            MobileAlertManager.TrackAction(nameof(AnticipationFragment), nameof(ShowAccountPendingApprovalFullScreenEmptyState));

            ViewVisibilityUtils.SetVisible(mFullScreenEmptyState, true);
            mFullScreenEmptyState.SetTitle(Resource.String.anticipations_do_not_have_payments_title);
            mFullScreenEmptyState.SetBody(Resource.String.anticipations_do_not_have_payments_account_pending_approval_subtitle);

            mFullScreenEmptyStateButton.SetGarmeroStyle(GarmeroButtonStyle.TRANSPARENT_WITH_BLUE_BORDER);
            mFullScreenEmptyStateButton.SetText(Resource.String.go_back_to_default_tab);
            // Leaves this tab for the host's default fragment.
            mFullScreenEmptyStateButton.OnClick = () => HostActivity.OpenDefaultFragment();

            AnticipationTracker.OnRequestAnticipationButtonVisibilityChanged(false, AnticipationButtonDisabledReason.ACCOUNT_NOT_FULLY_APPROVED);
        }

        private void ShowAccountPendingApprovalCardEmptyState()
        {
            MobileAlertManager.TrackAction(nameof(AnticipationFragment), nameof(ShowAccountPendingApprovalCardEmptyState));

            ViewVisibilityUtils.SetVisible(mCardEmptyStateView, true);
            mCardEmptyStateView.SetTitle(Resource.String.anticipations_do_not_have_payments_account_pending_approval_subtitle);
            mCardEmptyStateView.SetImage(Resource.Drawable.anticipation_list_empty_state);

            // Looked up on each call because the button is not kept in a field. It sits inside the
            // card empty state shown just above.
            GarmeroButton cardButtonAction = FindViewById<GarmeroButton>(Resource.Id.AnticipationsFragmentCardButtonAction);

            cardButtonAction.SetGarmeroStyle(GarmeroButtonStyle.TRANSPARENT_WITH_BLUE_BORDER);
            cardButtonAction.SetText(Resource.String.go_back_to_default_tab);
            cardButtonAction.OnClick = () => HostActivity.OpenDefaultFragment();

            AnticipationTracker.OnRequestAnticipationButtonVisibilityChanged(false, AnticipationButtonDisabledReason.ACCOUNT_NOT_FULLY_APPROVED);
        }

        public override void OnUpdateNecessary()
        {
            base.OnUpdateNecessary();
            MobileAlertManager.TrackAction(nameof(AnticipationFragment), nameof(OnUpdateNecessary));

            // The loading layout is shown before the reload, so stale panels are covered while
            // Index runs.
            mGarmeroLoadingLayout.StartLoading();
            ResetAndFetch();
        }

        public override void OnActivityResult(int requestCode, [GeneratedEnum] Android.App.Result resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // The filter screen's request code is the one this handler answers to; other results
            // pass through with only the base handling.
            if (resultCode == Android.App.Result.Ok && requestCode == BatchAnticipationFilterActivity.REQUEST_CODE)
            {
                var anticipationModel = IntentUtils.GetModel<BatchAnticipationResultModel>(data);

                if (anticipationModel.AllAnticipationsFailed)
                {
                    MobileAlertManager.TrackAction(nameof(AnticipationFragment), "OnActivityResult 1");
                    GarmeroSnackbar.Build(this).WithText("Não foi possível solicitar as antecipações").WithAction("Verificar", () => { HostActivity.ChangeFragment(SideBarTabId.ANTICIPATION); }).Show(true);
                    return;
                }
                else if (anticipationModel.AllItemsAnticipated)
                {
                    GarmeroSnackbar.Build(this).WithText("Suas antecipações foram solicitadas com sucesso").Show(true);
                }
                else
                {
                    MobileAlertManager.TrackAction(nameof(AnticipationFragment), "OnActivityResult 2");
                    // For example, 3 sent with 1 failure reads "2 antecipações foram solicitadas
                    // com sucesso. 1 antecipações não foram solicitadas."
                    GarmeroSnackbar.Build(this).WithText($"{anticipationModel.SentSuccessfulCount} antecipações foram solicitadas com sucesso. {anticipationModel.SentFailedCount} antecipações não foram solicitadas.").WithAction("Verificar", () => { HostActivity.ChangeFragment(SideBarTabId.ANTICIPATION); }).Show(true);
                }

                MobileAlertManager.TrackAction(nameof(AnticipationFragment), nameof(OnActivityResult));

                mGarmeroLoadingLayout.StartLoading();
                ResetAndFetch();
            }
        }
    }
}
