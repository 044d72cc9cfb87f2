/*
 * Shows a confirmation summary for topping up a card with a requested amount, and when the user
 * confirms it posts the recharge and runs its authorization. Start packs the card model, the
 * estimated-days model and the amount into the intent. OnCreate reads them back, fills the summary
 * views and wires the send button to Recharge on the main thread. Recharge keeps one full-screen
 * loading view open across both the post and the authorization. It then closes this screen along
 * with the recharge request screen, or shows a snackbar built from the failed request.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Garmero.Core;
using Garmero.Droid.Components;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.GarmeroCard.Managers;

namespace Garmero.Droid
{
    [Activity]
    public class GarmeroCardRechargeRequestSummaryActivity : BaseCompatActivity
    {
        /// <summary>
        /// Card being recharged, read from the intent's default model slot; its Id is sent with the
        /// recharge post and its Balance feeds the new-balance preview.
        /// </summary>
        private GarmeroCardModel mGarmeroCardModel;
        private decimal mRequestedValue;
        private EstimatedDaysInfoModel mEstimatedDaysInfoModel;

        public const string ESTIMATED_DAYS_PARAM = "estimatedDaysParam";
        public const string REQUESTED_VALUE_PARAM = "requestedValueParam";

        public const int REQUEST_CODE = 955;

        protected override int LayoutResource => Resource.Layout.activity_garmero_card_credit_input;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle("Confirmar recarga");

            mGarmeroCardModel = IntentUtils.GetModel<GarmeroCardModel>(Intent);
            mEstimatedDaysInfoModel = IntentUtils.GetModel<EstimatedDaysInfoModel>(Intent, ESTIMATED_DAYS_PARAM);
            // Falls back to zero when the extra is absent, so the summary then shows a zero amount
            // instead of failing.
            mRequestedValue = IntentUtils.GetDecimalExtra(Intent, REQUESTED_VALUE_PARAM, decimal.Zero);

            FindViewById<GarmeroDisplayText>(Resource.Id.activityGarmeroCardCreditInputCardName).Text = mGarmeroCardModel.GetName();
            FindViewById<GarmeroDisplayText>(Resource.Id.storeCashOutTransferResultSummaryBankAccountHolderName).Text = mGarmeroCardModel.Holder.EmbossingName;
            FindViewById<GarmeroDisplayText>(Resource.Id.cardCashOutReceiveSummaryEstimatedReceive).Text = mEstimatedDaysInfoModel.GetEstimatedDaysForDebitText();
            FindViewById<GarmeroDisplayText>(Resource.Id.activityGarmeroCardCreditInputInputValue).Text = ValueFormat.FormatWithoutCurrencySymbol(mRequestedValue);
            // The new balance is a local preview: a balance of 100.00 plus a request of 50.00
            // displays 150.00, both formatted without a currency symbol.
            FindViewById<GarmeroDisplayText>(Resource.Id.activityGarmeroCardCreditInputSummaryNewBalance).Text = ValueFormat.FormatWithoutCurrencySymbol(mRequestedValue + mGarmeroCardModel.Balance);

            ViewUtils.SetOnClickListener(FindViewById<GarmeroButton>(Resource.Id.activityGarmeroCardCreditInputSendRecharge), () => GarmeroMainThread.InvokeOnMainThreadAsync(Recharge));
        }

        private async Task Recharge()
        {
            // The loading view's SetMessage is handed to the authorization manager below, so this
            // same overlay can show authorization progress.
            var progressDialog = FullScreenCrossLoading.Create(this, "Solicitando recarga");

            var request = await ApiGarmeroCardRechargeActions.Post(mGarmeroCardModel.Id, mRequestedValue);

            if (request.GetResponse(out GarmeroCardRechargeModel rechargeModel))
            {
                // The manager receives this activity, the recharge created by the server, the
                // estimated-days model and the loading view's message setter.
                var authorizationManager = new GarmeroCardRechargeCriticalActionSingleAuthorizationManager(this, rechargeModel, mEstimatedDaysInfoModel, progressDialog.SetMessage);

                await authorizationManager.Authorize(rechargeModel.CriticalAction);

                // Runs only after the authorization task completes;
                // GarmeroCardRechargeRequestActivity is given as the type to close with an update,
                // and then this screen slides out to the right.
                CloseActivityWithUpdate<GarmeroCardRechargeRequestActivity>();

                ActivityUtils.CloseActivityToRight(this);
            }
            else
                GarmeroSnackbar.Show(this, request);

            // Reached on both the success and the failure path, so the overlay closes either way.
            progressDialog.Dismiss();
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

        /// <summary>
        /// The caller receives the outcome in its OnActivityResult under REQUEST_CODE.
        /// </summary>
        public static void Start(Activity activity, GarmeroCardModel garmeroCardModel, EstimatedDaysInfoModel estimatedDaysInfoModel, decimal requestedValue)
        {
            var intent = new Intent(activity, typeof(GarmeroCardRechargeRequestSummaryActivity));

            IntentUtils.PutModel(intent, garmeroCardModel);
            IntentUtils.PutModel(intent, ESTIMATED_DAYS_PARAM, estimatedDaysInfoModel);
            IntentUtils.PutExtra(intent, REQUESTED_VALUE_PARAM, requestedValue);

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
