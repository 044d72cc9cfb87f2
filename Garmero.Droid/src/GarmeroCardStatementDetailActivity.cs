/*
 * Shows the detail of one card statement transaction: establishment, date, total, card number and,
 * for purchase types, whether it was offline or online. A banner below describes the refund or
 * chargeback dispute state. The overload taking ids loads the transaction and the card in parallel
 * behind a loading overlay, then forwards to the overload that packs both models into the intent.
 * When the item allows a chargeback request, a REPORTAR menu entry opens the chargeback host
 * screen. That screen's OK result carries the updated item, which replaces the current one,
 * refills the views and sets this screen's own result to OK.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using AndroidX.Core.App;
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Widget;
using Garmero.Core;
using Garmero.Droid.Components;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Components.ViewPagers;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class GarmeroCardStatementDetailActivity : BaseCompatActivity
    {
        protected override int LayoutResource => Resource.Layout.activity_garmero_card_statement_detail;

        /// <summary>
        /// Replaced when the chargeback screen returns, so Fill and the menu work from the latest
        /// copy.
        /// </summary>
        private GarmeroCardStatementItemModel mStatementItemModel;
        private GarmeroCardModel mGarmeroCardModel;

        public const int REQUEST_CODE = 885;

        private const string GARMERO_CARD_MODEL_PARAM = "garmeroCardModel";

        /// <summary>
        /// Id of the only menu item added here, matched in OnOptionsItemSelected.
        /// </summary>
        private const int REPORT_MENU_ID = 1;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);

            mStatementItemModel = IntentUtils.GetModel<GarmeroCardStatementItemModel>(Intent);
            mGarmeroCardModel = IntentUtils.GetModel<GarmeroCardModel>(Intent, GARMERO_CARD_MODEL_PARAM);

            // The title depends on whether the item is one of the purchase types; any other item
            // is titled as a withdrawal.
            if (mStatementItemModel.IsRelatedToPurchaseTypes)
                SetToolbarTitle("Detalhes da compra");
            else
                SetToolbarTitle("Detalhes do saque");

            Fill();
        }

        /// <summary>
        /// Runs on creation and again after a chargeback result, so every view it touches is set in
        /// both branches instead of assuming defaults.
        /// </summary>
        private void Fill()
        {
            GarmeroDisplayText.Set(View, Resource.Id.view_garmero_card_statement_item_from_title, mStatementItemModel.Establishment.Name);
            GarmeroDisplayText.Set(View, Resource.Id.view_garmero_card_statement_item_date, mStatementItemModel.DateTimeFormatted);
            GarmeroDisplayText.Set(View, Resource.Id.view_garmero_card_statement_item_value, ValueFormat.FormatWithCurrencySymbol(mStatementItemModel.TotalAmount));

            GarmeroDisplayText.Set(View, Resource.Id.view_garmero_card_statement_item_account_number, mGarmeroCardModel.Number);

            var operationTypeView = GarmeroDisplayText.Find(View, Resource.Id.view_garmero_card_statement_item_payment_mode);

            // The offline or online label is shown only for purchase types and hidden otherwise.
            if (mStatementItemModel.IsRelatedToPurchaseTypes)
            {
                ViewVisibilityUtils.SetVisible(operationTypeView, true);
                operationTypeView.SetText(mStatementItemModel.IsOffline ? "Offline" : "Online");
            }
            else
                ViewVisibilityUtils.SetVisible(operationTypeView, false);

            SetRefundMessage();

            // Rebuilds the options menu so the REPORTAR entry follows the current item's
            // CanRequestChargeback; after a refill it disappears if the updated item no longer
            // allows a request.
            InvalidateOptionsMenu();
        }

        /// <summary>
        /// An automatic refund takes precedence over any dispute state. The three dispute checks
        /// run in order: in progress, lost, then done. A dispute in none of these states leaves the
        /// banner visible without setting its text here.
        /// </summary>
        private void SetRefundMessage()
        {
            var bottomCardInformation = FindViewById<CardInformationView>(Resource.Id.activityGarmeroCardStatementDetailStatusMessage);

            if (mStatementItemModel.Refunded || mStatementItemModel.ChargebackDispute != null)
            {
                ViewVisibilityUtils.SetVisible(bottomCardInformation, true);
                // Elevation is 0 while the banner is shown and 6 when it is hidden.
                SetToolbarElevation(0);

                if (mStatementItemModel.Refunded)
                {
                    //If the error is automatic
                    bottomCardInformation.SetTitle("Estornada");
                    bottomCardInformation.SetBody("Esta transação foi estornada automaticamente.");
                }
                else if (mStatementItemModel.ChargebackDispute.IsInProgressRequested)
                {
                    //If the error is manual and pending
                    bottomCardInformation.SetTitle("Estorno em análise");
                    bottomCardInformation.SetBody("Sua solicitação está sendo analisada e se for necessário, entraremos em contato para mais informações.");
                }
                else if (mStatementItemModel.ChargebackDispute.IsDisputeLost)
                {
                    //If the error is manual but refused
                    bottomCardInformation.SetTitle("Estorno recusado");
                    bottomCardInformation.SetBody(mStatementItemModel.ChargebackDispute.RefusalReason);
                }
                else if (mStatementItemModel.ChargebackDispute.IsDone)
                {
                    //If the error is manual and done
                    bottomCardInformation.SetTitle("Estornada");
                    // The confirmed date is joined into the sentence exactly as the model formats
                    // it.
                    bottomCardInformation.SetBody("O estorno dessa transação foi realizado no dia " + mStatementItemModel.ChargebackDispute.ConfirmedDateFormatted + ".");
                }
            }
            else
            {
                ViewVisibilityUtils.SetVisible(bottomCardInformation, false);
                SetToolbarElevation(6);
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // No REPORTAR entry is added while the item is null or does not allow a chargeback
            // request.
            if (mStatementItemModel != null && mStatementItemModel.CanRequestChargeback)
            {
                var optionTitle = new SpannableString("REPORTAR");
                // The text style spans the whole title, from index 0 to its length.
                optionTitle.SetSpan(new TextAppearanceSpan(this, Resource.Style.GarmeroTextLabel), 0, optionTitle.Length(), 0);
                menu.Add(0, REPORT_MENU_ID, 0, optionTitle).SetShowAsAction(ShowAsAction.Always | ShowAsAction.WithText);
            }

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Passes the card id, which the chargeback screen sends with its request.
            if (item.ItemId == REPORT_MENU_ID)
                GarmeroCardStatementChargebackRequestHostActivity.Start(this, mStatementItemModel, mGarmeroCardModel.Id);

            return base.OnOptionsItemSelected(item);
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            ActivityUtils.CloseActivityToRight(this);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Results that are not OK, such as a cancelled report, leave the screen as it is.
            if (resultCode != Result.Ok)
                return;

            if (requestCode == GarmeroCardStatementChargebackRequestHostActivity.REQUEST_CODE)
            {
                mStatementItemModel = IntentUtils.GetModel<GarmeroCardStatementItemModel>(data);
                Fill();

                // Reports OK with no data so that the screen which opened this detail knows the
                // item changed.
                ActivityUtils.SetResultOk(this, null);
            }
        }

        /// <summary>
        /// Loads by ids before opening the screen; nothing opens unless both lookups succeed.
        /// </summary>
        public static void Start(Activity activity, string garmeroCardId, string transactionId)
        {
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                var crossLoading = FullScreenCrossLoading.Create(activity, Resource.String.generic_text_try_finding);
                var findStatementTask = ApiGarmeroCardActions.GetTransactionWithExternalDetails(garmeroCardId, transactionId);
                var findGarmeroCardTask = ApiGarmeroCardActions.Get(garmeroCardId);

                // Both requests are started before waiting, so they run concurrently; Task.WaitAll
                // blocks a thread-pool thread instead of the main thread, and the await resumes
                // once both have finished.
                await Task.Factory.StartNew(() => Task.WaitAll(new List<Task> { findStatementTask, findGarmeroCardTask }.ToArray()));
                crossLoading.Dismiss();

                // Both responses must be present. Otherwise the snackbar shows the card result
                // when the statement result's ResponseRequest is true, and the statement result
                // when it is false.
                if (findStatementTask.Result.GetResponse(out GarmeroCardStatementItemModel garmeroCardStatementItemModel) &&
                    findGarmeroCardTask.Result.GetResponse(out GarmeroCardModel cardModel))
                    Start(activity, garmeroCardStatementItemModel, cardModel);
                else
                    GarmeroSnackbar.Show(activity, findStatementTask.Result.ResponseRequest ? findGarmeroCardTask.Result : findStatementTask.Result);
            });
        }

        /// <summary>
        /// Both models go into the intent: the item in the default slot and the card under its own
        /// key.
        /// </summary>
        public static void Start(Activity activity, GarmeroCardStatementItemModel garmeroCardStatementItemModel, GarmeroCardModel cardModel)
        {
            var intent = new Intent(activity, typeof(GarmeroCardStatementDetailActivity));
            IntentUtils.PutModel(intent, garmeroCardStatementItemModel);
            IntentUtils.PutModel(intent, GARMERO_CARD_MODEL_PARAM, cardModel);

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
