/*
 * Shows the user's cards in a tab with incremental paging, an empty state, a warning banner and
 * per-card actions. OnFirstOpen asks whether the card service is available, initialises the list
 * view with that flag, then loads the first page. Later pages load when the scroll view reports
 * fewer than two remaining children. Fetch is guarded by mIsBusy and mHasMore and tags each
 * request with mFetchVersion, so ResetAndFetch can make any response still in flight be ignored.
 * Each successful page rebuilds mGarmeroCardExtraDataModel, which the empty state, banner, option
 * handling and detail navigation all read. They depend on at least one successful fetch having
 * run. OnActivityResult reloads the list after OK results and may show a snackbar.
 */
using AndroidX.ViewPager.Widget;
using Garmero.Core;
using Garmero.Droid.Components.CustomViews;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Configuration.Dialogs;
using Garmero.Droid.Views.MyMoney.Extract.Fragments;
using Google.Android.Material.FloatingActionButton;
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Garmero.Droid
{
    public class GarmeroCardFragment : BaseTabFragment
    {
        private ScrollView mScrollView;

        private GarmeroLoadingLayout mLoadingLayout;

        private GarmeroCardListView mGarmeroCardListView;
        private ProgressBar mProgressBar;
        private BannerInformationWhiteView mBannerInformationWhiteView;

        private LinearLayout mEloEmptyStateView;
        private CustomViewPager mEloEmptyStateViewPager;
        private CustomTextView mEloEmptyStateBodyText;
        private HorizontalDots mEloEmptyStatesHorizontalDots;
        private GarmeroButton mEloEmptyStateButton;

        /// <summary>
        /// Null until the first successful Fetch, then rebuilt from every page. Anything that reads
        /// it before that point has no model to read.
        /// </summary>
        private GarmeroCardExtraDataModel mGarmeroCardExtraDataModel;
        /// <summary>
        /// Set once in OnFirstOpen. It drives the FAB, the service-error banner and whether the
        /// empty-state request button is enabled.
        /// </summary>
        private bool mIsServiceAvailable;
        private FloatingActionButton mAddNewCardFab;
        private View mFabSpaceView;
        /// <summary>
        /// Starts true so the first Fetch is not blocked. Afterwards it follows the latest page's
        /// HasMore.
        /// </summary>
        private bool mHasMore = true;
        /// <summary>
        /// Set for the duration of a Fetch, so paging triggers that arrive while a request is
        /// pending return immediately.
        /// </summary>
        private bool mIsBusy;
        /// <summary>
        /// Incremented by ResetAndFetch. Fetch snapshots it before awaiting and drops the response
        /// if it has changed.
        /// </summary>
        private int mFetchVersion;

        // Variaveis para captar se tem algum cartao que esperando aprovacao
        private GarmeroCardModel _pendingAccountApprovalCard;

        /// <summary>
        /// Like _pendingAccountApprovalCard, this is taken only from the most recently fetched
        /// page, so a later page without such a card sets it back to null.
        /// </summary>
        private GarmeroCardModel _pendingActivationCard;
        protected override int LayoutResource => Resource.Layout.garmero_main_card_fragment;

        /// <summary>
        /// Only binds views and wires events. Data loading starts in OnFirstOpen.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mLoadingLayout = FindViewById<GarmeroLoadingLayout>(Resource.Id.card_fragment_loading_layout);
            mScrollView = FindViewById<ScrollView>(Resource.Id.asaascard_scrollview);

            mFabSpaceView = FindViewById<View>(Resource.Id.fragment_asaascard_fabSpaceView);
            
            mAddNewCardFab = FindViewById<FloatingActionButton>(Resource.Id.fragment_asaascard_add_new_fab);

            // The FAB and the empty-state button both open the card request type selection.
            ViewUtils.SetOnClickListener(mAddNewCardFab, () => GarmeroCardRequestTypeSelectActivity.Start(BaseActivity));

            mBannerInformationWhiteView = FindViewById<BannerInformationWhiteView>(Resource.Id.asaascard_banner_information_white);

            mEloEmptyStateView = FindViewById<LinearLayout>(Resource.Id.fragment_asaascard_elo_empty_state_view);
            mEloEmptyStateViewPager = FindViewById<CustomViewPager>(Resource.Id.fragment_asaascard_elo_empty_view_pager);
            mEloEmptyStateBodyText = FindViewById<CustomTextView>(Resource.Id.fragment_asaascard_elo_empty_view_body);
            mEloEmptyStatesHorizontalDots = FindViewById<HorizontalDots>(Resource.Id.fragment_asaascard_elo_empty_view_dots);
            mEloEmptyStateButton = FindViewById<GarmeroButton>(Resource.Id.fragment_asaascard_elo_empty_view_button);

            mGarmeroCardListView = FindViewById<GarmeroCardListView>(Resource.Id.asaascard_list);
            mGarmeroCardListView.OnOptionClicked += OnOptionClicked;
            mGarmeroCardListView.OnCardClicked += OpenCardDetail;
            // Tapping a card's blocked info opens the reissue dialog for that card.
            mGarmeroCardListView.OnBlockedInfoClicked += garmeroCard => GarmeroCardAcessoUtils.RequestSegundaViaDialog(BaseActivity, garmeroCard);

            mProgressBar = FindViewById<ProgressBar>(Resource.Id.asaascard_progress_bar);

            // Paging trigger: a null count is ignored, and a value below 2 (e.g. 1 or 0) schedules
            // Fetch on the main thread. Fetch's own guards absorb repeated triggers.
            ListUtils.OnRemainingChildrenChanged(mScrollView, mGarmeroCardListView, remainingChildren => 
            {
                if (remainingChildren != null && remainingChildren < 2) GarmeroMainThread.InvokeOnMainThreadAsync(Fetch);
            });

            // Retry clears the list and starts again from offset 0 instead of continuing the
            // failed page.
            mLoadingLayout.OnTryAgainAction = () => GarmeroMainThread.InvokeOnMainThreadAsync(ResetAndFetch);

            // The body text is measured in the background callback; the pager height depends on
            // that measurement.
            ViewUtils.BuildInBackground(mEloEmptyStateBodyText, EloEmptyStateSetViewPageHeight);
            mEloEmptyStatesHorizontalDots.SetDotSelected(0);
            // Dots and pager are kept in sync in both directions: tapping a dot moves the pager,
            // and a page change selects the matching dot.
            mEloEmptyStatesHorizontalDots.OnIndexSelected = (i) => mEloEmptyStateViewPager.SetCurrentItem(i, true);

            mEloEmptyStateViewPager.PageSelected += (sender, e) => mEloEmptyStatesHorizontalDots.SetDotSelected(e.Position);

            mEloEmptyStateButton.OnClick = () => GarmeroCardRequestTypeSelectActivity.Start(BaseActivity);
        }

        /// <summary>
        /// The availability check must finish before Init, because list items are built with that
        /// flag, and before Fetch, because ProcessResponse and the banner read it.
        /// </summary>
        public override void OnFirstOpen()
        {
            base.OnFirstOpen();

            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                mIsServiceAvailable = await GarmeroCardService.IsServiceAvailable();

                mGarmeroCardListView.Init(BaseActivity, mIsServiceAvailable);

                await Fetch();
            });
        }

        /// <summary>
        /// Reads the body text's pixel height, moves the text into the given parent at index 1,
        /// gives the pager that same height, then makes the text visible.
        /// </summary>
        private void EloEmptyStateSetViewPageHeight(ViewGroup parent)
        {
            int height = LayoutParametersUtils.GetHeightInPx(mEloEmptyStateBodyText);

            ViewUtils.DetachFromParent(mEloEmptyStateBodyText);
            parent.AddView(mEloEmptyStateBodyText, 1);                       

            LayoutParametersUtils.SetHeightInPx(mEloEmptyStateViewPager, height);

            ViewVisibilityUtils.SetVisible(mEloEmptyStateBodyText);
        }
        
        /// <summary>
        /// Bumping the version before clearing mIsBusy and the list means a request already in
        /// flight returns after its await without adding stale cards. Clearing mIsBusy lets the new
        /// Fetch run at once.
        /// </summary>
        private async Task ResetAndFetch()
        {
            mHasMore = true;
            // A newer load supersedes a page request still in flight.
            mFetchVersion++;
            mIsBusy = false;
            mGarmeroCardListView.Clear();
            mLoadingLayout.StartLoading();
            
            await Fetch();
        }

        private async Task Fetch()
        {
            // Returns without any UI change when the last page reported no more data or a request
            // is pending.
            if (!mHasMore || mIsBusy)
                return;

            mIsBusy = true;
            // Snapshot for the staleness check after the await.
            var version = mFetchVersion;

            // With cards already shown, only the bottom progress bar appears. On an empty list the
            // loading layout's content is hidden instead.
            if (mGarmeroCardListView.Count > 0)
                ViewVisibilityUtils.SetVisible(mProgressBar);
            else
                mLoadingLayout.SetContentInvisible();

            // Offset is the number of cards already added. The first page asks for Global.pageSize
            // cards and later pages for 5, e.g. with 20 cards loaded the call is List(20, 5).
            var response = await ApiGarmeroCardActions.List(mGarmeroCardListView.Count, mGarmeroCardListView.Count == 0 ? Global.pageSize : 5);
            // Stale response: it returns without touching mIsBusy or the progress bar, which now
            // belong to the request that replaced it.
            if (version != mFetchVersion)
                return;
            // FinishLoading is deferred until ProcessResponse has added the cards, so content is
            // only revealed once it is populated.
            if (mLoadingLayout.GetRequestResponseWithoutFinishLoading(response))
            {
                var listModel = ObjectUtils.Cast<ObjectListModel<GarmeroCardModel>>(response.ResponseList);
                mGarmeroCardExtraDataModel = GarmeroCardExtraDataModel.Build(listModel);
                mHasMore = listModel.HasMore;
                // The balance is pushed to the extract screen only when its instance exists.
                ExtractFragment.Instance?.SetAccountBalanceValue(mGarmeroCardExtraDataModel.Balance);
                _pendingAccountApprovalCard = listModel.Data.FirstOrDefault(card => card.StatusEnum == GarmeroCardStatus.AWAITING_ACCOUNT_APPROVAL);
                _pendingActivationCard = listModel.Data.FirstOrDefault(card => card.StatusEnum == GarmeroCardStatus.PENDING_ACTIVATION);
                await ProcessResponse(listModel.Data);

                mLoadingLayout.FinishLoading();
            }
            else if (!mLoadingLayout.LoadCompleted)
                mLoadingLayout.NetworkProblem();

            ViewVisibilityUtils.SetVisible(mProgressBar, false);
            mIsBusy = false;
        }

        /// <summary>
        /// The list stays visible if this page or any earlier one had cards, because Count is
        /// checked before Add raises it. The empty state appears only when both are empty.
        /// </summary>
        private async Task ProcessResponse(System.Collections.Generic.List<GarmeroCardModel> listModel)
        {
            if (listModel.Any() || mGarmeroCardListView.Count > 0)
            {
                ViewVisibilityUtils.SetVisible(mGarmeroCardListView);
                SetEmptyStateVisibility(false);

                await mGarmeroCardListView.Add(listModel, mHasMore);

                if (mIsServiceAvailable)
                {
                    // The spacer is sized to the FAB's height so the FAB does not cover the last
                    // card. The FAB itself is hidden whenever a DenialReason is present.
                    LayoutParametersUtils.SetHeightInPx(mFabSpaceView, mAddNewCardFab.Height);
                    ViewVisibilityUtils.SetVisible(mAddNewCardFab, mGarmeroCardExtraDataModel.DenialReason == null);
                }
                else
                {
                    LayoutParametersUtils.SetHeightInPx(mFabSpaceView, 0);
                    ViewVisibilityUtils.SetVisible(mAddNewCardFab, false);
                }
            }
            else
            {
                ViewVisibilityUtils.SetVisible(mGarmeroCardListView, false);
                SetEmptyStateVisibility(true);
                LayoutParametersUtils.SetHeightInPx(mFabSpaceView, 0);
                ViewVisibilityUtils.SetVisible(mAddNewCardFab, false);
            }

            // Runs on every page, so the banner follows the latest page's pending cards.
            SetWarningErrorsIfNecessary();
        }

        /// <summary>
        /// Este banner informativo funciona como um leve alerta de que o cartao nao está dentro do status para alguma ação especifica. 
        /// </summary>
        private void SetWarningErrorsIfNecessary()
        {
            // Errado, pois tem um servico do avancar que esta demorando para ser liberado ou esta em instabilidade
            if (!mIsServiceAvailable)
            {
                ViewVisibilityUtils.SetVisible(mBannerInformationWhiteView);
                mBannerInformationWhiteView.SetTitle("Atenção");
                mBannerInformationWhiteView.SetBody(Resource.String.card_service_error);
                mBannerInformationWhiteView.HideButtonText();
            }
            // Se for Avancar e o cartao estiver PENDING_ACCOUNT_APPROVAL, temos que avisar que precisa aprovar a conta primeiro.
            else if (_pendingAccountApprovalCard != null)
            {
                ViewVisibilityUtils.SetVisible(mBannerInformationWhiteView);
                mBannerInformationWhiteView.SetTitle("Atenção");
                mBannerInformationWhiteView.SetBody("A solicitação do seu cartão está confirmada. Após aprovação da conta seu cartão será enviado, o prazo de entrega depois do envio é de até 15 dias úteis.");
                mBannerInformationWhiteView.HideButtonText();
            }
            // Se for Avancar e o cartao estiver PENDING_ACTIVATION e com NeedsConfirmedTransfer para ativacao do cartao. Temos que mostrar que tem que mandar a 1 transferencia. 
            else if (_pendingActivationCard != null && mGarmeroCardExtraDataModel.NeedsConfirmedTransfer)
            {
                ViewVisibilityUtils.SetVisible(mBannerInformationWhiteView);
                mBannerInformationWhiteView.SetTitle("Atenção");
                mBannerInformationWhiteView.SetBody("Solicitação do cartão confirmada. Antes de ativar o cartão, faça a 1ª transferência para a sua conta.");
                mBannerInformationWhiteView.HideButtonText();
            }
            else
            {
                // The branches are checked in order, so an unavailable service hides the
                // card-status messages. The banner is hidden only when none of the conditions
                // hold.
                ViewVisibilityUtils.SetVisible(mBannerInformationWhiteView, false);
            }
        }

        /// <summary>
        /// Reads mGarmeroCardExtraDataModel, so it must only be called after a successful fetch has
        /// built it.
        /// </summary>
        private void SetEmptyStateVisibility(bool visible)
        {
            // The hide path returns before reading mGarmeroCardExtraDataModel.
            if (!visible)
            {
                ViewVisibilityUtils.SetVisible(mEloEmptyStateView, false);
                return;
            }

            ViewVisibilityUtils.SetVisible(mEloEmptyStateView);
            
            var avancarHeadTopTitleTextView = FindViewById<CustomTextView>(Resource.Id.fragment_asaascard_advancar_empty_view_head_top_title);
            var eloHeadTopTitleTextView = FindViewById<CustomTextView>(Resource.Id.fragment_asaascard_elo_empty_view_head_top_title);

            // Se for Avancar
            if (mGarmeroCardExtraDataModel.DenialReason != null)
            {
                // With a DenialReason, only the titles are shown. Pager, dots and the request
                // button are hidden, so no new card can be requested from the empty state.
                eloHeadTopTitleTextView.Text = AndroidString.Get(Resource.String.asaascard_empty_state_subtitle_advancar);
                ViewVisibilityUtils.SetVisible(avancarHeadTopTitleTextView);
                ViewVisibilityUtils.SetVisible(mEloEmptyStatesHorizontalDots, false);
                ViewVisibilityUtils.SetVisible(mEloEmptyStateViewPager, false);
                ViewVisibilityUtils.SetVisible(mEloEmptyStateButton, false);
            }
            else
            {
                eloHeadTopTitleTextView.Text = AndroidString.Get(Resource.String.asaascard_empty_state_subtitle_elo);
                ViewVisibilityUtils.SetVisible(avancarHeadTopTitleTextView, false);
                ViewVisibilityUtils.SetVisible(mEloEmptyStatesHorizontalDots);
                ViewVisibilityUtils.SetVisible(mEloEmptyStateViewPager);
                ViewVisibilityUtils.SetVisible(mEloEmptyStateButton);
                // The request button is shown but disabled when the service is unavailable.
                ViewUtils.SetEnabled(mEloEmptyStateButton, mIsServiceAvailable);
            }
        }

        /// <summary>
        /// The authorization-device gate runs before any action. When it applies, the action itself
        /// never runs.
        /// </summary>
        private void OnOptionClicked(GarmeroCardModel garmeroCardModel, GarmeroCardListItemAction itemAction)
        {
            // Apenas exibe o dialog de aviso sobre o token bloqueado para acoes criticas como: Definir senha, Ativar cartao, Alterar senha pelo PDV, Desbloquear cartao (opcao dentro da semana para
            // usuarios bloquearem no banco)
            if (UserSharedSettings.AccountConfig.GarmeroCardConfig.EloCardEnabled && GarmeroCardListItemActionMethods.RequireAuthorizationDevice(itemAction) && !mGarmeroCardExtraDataModel.IsAuthorizationDeviceActiveAndUnlocked)
            {
                TokenBlockedInformationDialog.Show(Activity);
                return;
            }

            switch (itemAction)
            {
                case GarmeroCardListItemAction.EXTRACT:
                    OpenCardDetail(garmeroCardModel);
                    break;

                case GarmeroCardListItemAction.ACTIVATE:
                    // NeedsConfirmedTransfer takes precedence over the card type: only an alert is
                    // shown and no activation screen opens.
                    if (mGarmeroCardExtraDataModel.NeedsConfirmedTransfer)
                        MaterialDialogManager.Create(Activity, "Atenção", "Para ativar seu cartão realize sua 1ª transferência."); 
                    else if (garmeroCardModel.TypeEnum.IsAcesso())
                        GarmeroAcessoCardActivateActivity.Start(Activity, garmeroCardModel);
                    else
                        GarmeroCardActivationLastFourDigitsStepActivity.Start(Activity, garmeroCardModel); 
                    break;

                case GarmeroCardListItemAction.UNBLOCK:
                    GarmeroCardUnblockRequestActivity.Start(Activity, garmeroCardModel);
                    break;

                case GarmeroCardListItemAction.REISSUE:
                    GarmeroCardAcessoUtils.RequestSegundaViaDialog(BaseActivity, garmeroCardModel);
                    break;

                case GarmeroCardListItemAction.INSERT_BALANCE:
                    
                    // Elo prepaid cards open the recharge request screen. Any other type opens the
                    // Acesso detail screen with its recharge view already open.
                    if (garmeroCardModel.TypeEnum.IsEloPrepaid())
                        GarmeroCardRechargeRequestActivity.Start(Activity, garmeroCardModel);
                    else
                        GarmeroCardAcessoDetailActivity.Start(Activity, garmeroCardModel, mGarmeroCardExtraDataModel, withRechargeViewOpened: true);

                    break;
            }
        }

        /// <summary>
        /// Acesso cards get the whole extra data model, while other card types receive only the
        /// authorization-device flag.
        /// </summary>
        private void OpenCardDetail(GarmeroCardModel garmeroCardModel)
        {
            if (garmeroCardModel.TypeEnum.IsAcesso())
                GarmeroCardAcessoDetailActivity.Start(Activity, garmeroCardModel, mGarmeroCardExtraDataModel, false);
            else
                GarmeroCardDetailActivity.Start(Activity, garmeroCardModel, mGarmeroCardExtraDataModel.IsAuthorizationDeviceActiveAndUnlocked);
        }

        public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // A cancelled result flagged deviceBlocked only clears the local flag, without a
            // reload. Later protected options then hit the token dialog in OnOptionClicked.
            if (resultCode == Result.Canceled && IntentUtils.GetBooleanExtra(data, "deviceBlocked"))
            {
                mGarmeroCardExtraDataModel.IsAuthorizationDeviceActiveAndUnlocked = false;
            }
            else if (resultCode == Result.Ok)
            {
                // Every OK result reloads the list from scratch, whatever the request code.
                GarmeroMainThread.InvokeOnMainThreadAsync(ResetAndFetch);

                // Only these request codes get a snackbar. The card detail one also needs a returned card
                // model; without one it shows nothing.
                var snackbarText = string.Empty;
                if (requestCode == GarmeroCardRequestTypeSelectActivity.REQUEST_CODE)
                    snackbarText = "Cartão solicitado com sucesso. Em até 15 dias ele será entregue no endereço informado.";
                if (requestCode == GarmeroCardDetailActivity.REQUEST_CODE && data != null && IntentUtils.HasModel(data))
                    snackbarText = "Cartão " + IntentUtils.GetModel<GarmeroCardModel>(data).GetName() + " removido com sucesso.";
                if (requestCode == 874)
                    snackbarText = "Cartão ativado com sucesso.";
                if (requestCode == GarmeroCardUnblockRequestActivity.REQUEST_CODE)
                    snackbarText = "Cartão desbloqueado com sucesso.";

                // An empty text means the request code matched none of the cases, so no snackbar
                // is shown.
                if (!string.IsNullOrEmpty(snackbarText))
                    GarmeroSnackbar.Build(this).WithText(snackbarText).Show();
            }
        }
    }
}
