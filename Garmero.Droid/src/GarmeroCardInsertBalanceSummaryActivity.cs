/*
 * Shows a card top-up summary and submits the top-up. Start first fetches a credit-date estimate
 * for the amount, then opens this screen with the amount, the card model and the estimate as
 * intent extras. OnCreate reads those extras back and fills the fields. The confirm button sends
 * the recharge request, runs the authorization step on the returned model, and then closes the
 * screen.
 */
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

using Garmero.Core;
using Garmero.Droid.Views.GarmeroCard.Managers;
using Garmero.Droid.Utils.Views;
using static Garmero.Core.ApiGarmeroCardRechargeActions;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus", Label = "", Icon = "@drawable/icon_garmero", ScreenOrientation = ScreenOrientation.Unspecified, WindowSoftInputMode = SoftInput.AdjustResize | SoftInput.StateHidden)]
    public class GarmeroCardInsertBalanceSummaryActivity : BaseCompatActivity
    {
        /// <summary>
        /// The request code used when Start opens this screen for a result.
        /// </summary>
        private const int REQUEST_CODE = 652;

        /// <summary>
        /// Extra keys written by Start and read in OnCreate, so both sides must use the same
        /// strings.
        /// </summary>
        private const string ESTIMATED_DAYS_INFO_MODEL_PARAM = "estimatedDaysInfoModel";
        private const string RECHARGE_VALUE_PARAM = "rechargeValue";

        private GarmeroEditText valueText;
        private GarmeroEditText holderNameText;
        private GarmeroEditText cardNameText;
        private GarmeroEditText creditDateText;
        private Button confirmButton;
        private TextView reasonText;

        private GarmeroCardModel garmeroCardModel;
        private EstimatedDaysInfoModel estimatedDaysInfoModel;
        private decimal mRechargeValue;

        protected override int LayoutResource => Resource.Layout.activity_garmero_card_access_recharge_summary;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            OverridePendingTransition(Resource.Animation.fade_in, Resource.Animation.fade_in);

            SetToolbarTitle(Resource.String.garmero_card_access_insert_balance);

            // The card model is stored without a key and the estimate under its own key, so the
            // two models don't overwrite each other in the intent.
            garmeroCardModel = IntentUtils.GetModel<GarmeroCardModel>(Intent);
            estimatedDaysInfoModel = IntentUtils.GetModel<EstimatedDaysInfoModel>(Intent, ESTIMATED_DAYS_INFO_MODEL_PARAM);
            mRechargeValue = IntentUtils.GetDecimalExtra(Intent, RECHARGE_VALUE_PARAM);

            valueText = FindViewById<GarmeroEditText>(Resource.Id.valueText);
            holderNameText = FindViewById<GarmeroEditText>(Resource.Id.holderNameText);
            cardNameText = FindViewById<GarmeroEditText>(Resource.Id.cardNameText);
            creditDateText = FindViewById<GarmeroEditText>(Resource.Id.creditDateText);
            confirmButton = FindViewById<Button>(Resource.Id.confirmButton);
            reasonText = FindViewById<TextView>(Resource.Id.reasonText);

            // Reasons for the estimated date show as a bulleted list only when the server sends
            // one.
            if (estimatedDaysInfoModel.ListOfReason != null)
            {
                reasonText.SetParentVisible(true);

                // The prefix adds the first bullet and the separator adds the rest. For example,
                // reasons "A" and "B" become "• A", a line break, then "• B".
                reasonText.Text = "• " + string.Join("\n• ", estimatedDaysInfoModel.ListOfReason);
            }

            valueText.Text = mRechargeValue.FormatWithCurrencySymbol();
            holderNameText.Text = garmeroCardModel.Holder.Name;
            cardNameText.Text = garmeroCardModel.GetName();
            // Example: the formatted credit date followed by the estimated-days text in
            // parentheses.
            creditDateText.Text = $"{estimatedDaysInfoModel.CreditDate.GetDateStringFormatted()} ({estimatedDaysInfoModel.GetEstimatedDaysForDebitText()})";

            // Each tap awaits a full Recharge call, including the authorization step.
            confirmButton.Click += async (s, e) => await Recharge();
        }

        async private Task Recharge()
        {
            // The overlay's SetMessage is passed to the authorization manager below as
            // setMessageFunc, so the same overlay can show new text while authorization runs.
            FullScreenCrossLoading progressDialog = FullScreenCrossLoading.Create(this, "Solicitando recarga");

            ApiGenericRequest apiResponse = await Post(garmeroCardModel.Id, mRechargeValue);

            // The authorization step runs only when the recharge request succeeded; this screen
            // closes only after it finishes.
            if (apiResponse.GetResponse(out GarmeroCardRechargeModel model))
            {
                GarmeroCardRechargeCriticalActionSingleAuthorizationManager garmeroCardRechargeSingleAuthorizationManager = new GarmeroCardRechargeCriticalActionSingleAuthorizationManager(
                    activity: this,
                    rechargeModel: model,
                    estimatedDaysInfoModel: estimatedDaysInfoModel,
                    setMessageFunc: progressDialog.SetMessage
                );

                // The critical action comes from the recharge response. This call is awaited, so
                // the update flag is set and the screen closes only after authorization returns.
                await garmeroCardRechargeSingleAuthorizationManager.Authorize(model.CriticalAction);

                SetNecessaryUpdate();
                ActivityUtils.CloseActivityToRight(this);
            }
            else
                Components.SnackBar.GarmeroSnackbar.Show(this, apiResponse);

            // The loading overlay is dismissed on both the success and the failure path.
            progressDialog.Dismiss();
        }

        public override void OnHomeButtonClick()
        {
            // The slide-out transition is started before the base handling runs; OnBackPressed
            // uses the same order.
            ActivityUtils.CloseActivityToRight(this);
            base.OnHomeButtonClick();
        }

        public override void OnBackPressed()
        {
            ActivityUtils.CloseActivityToRight(this);
            base.OnBackPressed();
        }

        /// <summary>
        /// The credit date estimate is fetched before the screen opens, so the summary always gets
        /// its model; if the call fails, a toast shows and nothing opens.
        /// </summary>
        public static void Start(Activity activity, GarmeroCardModel garmeroCardModel, decimal value)
        {
            // Start is static and can run before this screen exists, so it works on the main
            // thread of the calling activity.
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(activity);

                // The estimate is requested for the amount with the VIRTUAL card type, whatever
                // card model is passed in.
                ApiGenericRequest apiResponse = await ApiGarmeroCardRechargeActions.GetEstimatedCreditDate(value, GarmeroCardType.VIRTUAL);

                // The dialog is dismissed before the result is checked, so it covers only the
                // network call and closes on success and on failure.
                DialogUtils.TryDismiss(progressDialog);

                if (apiResponse.ResponseRequest)
                {
                    Intent intent = new Intent(activity, typeof(GarmeroCardInsertBalanceSummaryActivity));
                    intent.PutExtra(RECHARGE_VALUE_PARAM, value);
                    intent.PutModel(garmeroCardModel);
                    // The estimate from the response is stored under
                    // ESTIMATED_DAYS_INFO_MODEL_PARAM, which OnCreate reads back to build the
                    // credit-date and reason texts.
                    intent.PutModel(ESTIMATED_DAYS_INFO_MODEL_PARAM, apiResponse.ResponseGet);

                    activity.StartActivityForResult(intent, REQUEST_CODE);
                }
                else
                    CustomToast.Create(apiResponse.ErrorMessage);
            });
        }
    }
}
