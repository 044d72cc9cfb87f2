/*
 * Lets the user enter an amount to move from their account balance onto a card, then shows the
 * estimated credit date. Start first fetches the detailed account balance and opens this screen
 * only when that fetch succeeds, passing the balance and card model in the Intent. Each edit of
 * the value field parses it into mRequestedValue and flags amounts above the balance. The save
 * menu item runs ValidateAndProceed, which also rejects zero or negative amounts. A valid amount
 * triggers the estimate request and opens the summary screen with the estimate and the amount.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.CustomViews;
using Garmero.Droid.Components.EditTexts;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Managers;
using Garmero.Droid.Views.GarmeroCard.View.RechargeHistory;

namespace Garmero.Droid
{
    [Activity]
    public class GarmeroCardRechargeRequestActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 4789;
        public const string ACCOUNT_BALANCE_PARAM = "accountBalanceParam";

        private EditText mValueEditText;

        /// <summary>
        /// Account balance read from the Intent; it is the upper limit for the requested value.
        /// </summary>
        private decimal mAccountBalance;

        /// <summary>
        /// Updated on every text change, so ValidateAndProceed uses the last parsed value without
        /// reading the field again.
        /// </summary>
        private decimal mRequestedValue;

        private GarmeroCardModel mGarmeroCardModel;

        protected override int LayoutResource => Resource.Layout.activity_garmero_card_recharge_request;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);

            mGarmeroCardModel = IntentUtils.GetModel<GarmeroCardModel>(Intent);
            mAccountBalance = IntentUtils.GetDecimalExtra(Intent, ACCOUNT_BALANCE_PARAM);

            SetToolbarTitle(mGarmeroCardModel.GetName());

            FindViewById<StatusView>(Resource.Id.garmeroCardRechargeStatusView).SetStatus(Locales.Translate(mGarmeroCardModel.StatusEnum, "garmero_card_"), new GarmeroCardStatusDomainStatusAdapter().GetColor(mGarmeroCardModel.StatusEnum));
            FindViewById<GarmeroDisplayText>(Resource.Id.garmeroCardRechargeAccountBalanceDisplayText).Text = ValueFormat.FormatWithCurrencySymbol(mAccountBalance);
            FindViewById<GarmeroDisplayText>(Resource.Id.garmeroCardRechargeCardBalanceDisplayText).Text = ValueFormat.FormatWithCurrencySymbol(mGarmeroCardModel.Balance);
            FindViewById<GarmeroCardRechargeHistoryView>(Resource.Id.garmeroCardRechargeHistoryView).Init(mGarmeroCardModel);

            mValueEditText = FindViewById<EditText>(Resource.Id.garmeroCardRecharge);
            mValueEditText.TextChanged += OnValueTextChanged;
            EditTextInputTypeManager.ApplyOn(mValueEditText, Managers.InputType.MONETARY, true);
        }

        private void OnValueTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Each keystroke reparses the whole field text.
            mRequestedValue = DecimalUtils.ToDecimal(mValueEditText.Text);

            // An amount equal to the balance is allowed: with a balance of 100.00, an entry of
            // 100.00 clears the error and 100.01 sets it.
            if (mRequestedValue > mAccountBalance)
            {
                EditTextUtils.SetErrorMessage(mValueEditText, true, $"O valor não deve ultrapassar seu saldo de {ValueFormat.FormatWithoutCurrencySymbol(mAccountBalance)}");
            }
            else EditTextUtils.SetErrorMessage(mValueEditText, false);
        }

        #region Menu

        public override void OnCreateMenu(IMenu item)
        {
            base.OnCreateMenu(item);
            // SaveItem from the base class is made visible so it can serve as the submit action.
            SaveItem.SetVisible(true);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item == SaveItem)
            {
                ValidateAndProceed();
            }

            return base.OnOptionsItemSelected(item);
        }
        #endregion

        private void ValidateAndProceed()
        {
            // Zero or negative amounts are rejected only here on submit, not while typing.
            if (mRequestedValue <= decimal.Zero)
            {
                EditTextUtils.SetErrorMessage(mValueEditText, true, "O valor informado deve ser superior a R$ 0,00");
            }
            else if (mRequestedValue > mAccountBalance)
            {
                EditTextUtils.SetErrorMessage(mValueEditText, true, $"O valor não deve ultrapassar seu saldo de {ValueFormat.FormatWithoutCurrencySymbol(mAccountBalance)}");
            }
            else
            {
                GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
                {
                    GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(this);
                    // The estimate always uses the PHYSICAL card type, whatever the card model
                    // holds.
                    ApiGenericRequest estimationRequest = await ApiGarmeroCardRechargeActions.GetEstimatedCreditDate(mRequestedValue, GarmeroCardType.PHYSICAL);
                    // The dialog is dismissed before the response is checked, so it also closes on
                    // failure.
                    progressDialog.Dismiss();

                    if (estimationRequest.GetResponse(out EstimatedDaysInfoModel estimatedDaysInfoModel))
                    {
                        GarmeroCardRechargeRequestSummaryActivity.Start(this, mGarmeroCardModel, estimatedDaysInfoModel, mRequestedValue);
                    }
                    else GarmeroSnackbar.Show(this, estimationRequest);
                });
            }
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

        #region Start Functions

        public static void Start(Activity activity, GarmeroCardModel garmeroCardModel)
        {
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(activity);
                // The balance is fetched on each Start, so the limit reflects the account at
                // launch.
                ApiGenericRequest apiGenericRequest = await ApiFinanceActions.GetDetailedBalance();
                progressDialog.Dismiss();

                // On failure the error is shown on the calling activity and this screen is not
                // opened.
                if (apiGenericRequest.GetResponse(out DetailedBalanceModel detailedBalanceModel))
                {
                    Intent intent = new Intent(activity, typeof(GarmeroCardRechargeRequestActivity));
                    IntentUtils.PutModel(intent, garmeroCardModel);
                    // Only the balance number is passed on, not the whole balance model.
                    IntentUtils.PutExtra(intent, ACCOUNT_BALANCE_PARAM, detailedBalanceModel.Balance);

                    activity.StartActivityForResult(intent, REQUEST_CODE);
                }
                else GarmeroSnackbar.Show(activity, apiGenericRequest);
            });
        }
        #endregion
    }
}
