/*
 * Collects the criteria for a batch anticipation and searches for matching payments and
 * installments. It starts from a BatchAnticipationInfoModel in the intent and prefills the amount
 * with the total available balance. A billing type spinner is offered only when boleto can be
 * anticipated, alongside a prioritize-type spinner. The search button validates the amount, then
 * FetchPaymentsAndInstallments queries the API and routes to the item list, the summary, or a
 * snackbar depending on the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class BatchAnticipationFilterActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 954;

        protected override int LayoutResource => Resource.Layout.activity_batch_anticipation_filter;

        private BatchAnticipationInfoModel mBatchAnticipationInfoModel;
        private EditText mValueEditText;
        private TextView mAvailableValueText;
        private DefaultGarmeroSpinnerAdapter<BillingTypeEnum?> mBillingTypeSpinnerAdapter;
        private DefaultGarmeroSpinnerAdapter<BatchAnticipationPrioritizeType> mPrioritizeTypeAdapter;
        private GarmeroButton mSearchPaymentsButton;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.request_anticipation_title);

            mBatchAnticipationInfoModel = Intent.GetModel<BatchAnticipationInfoModel>();

            mValueEditText = FindViewById<EditText>(Resource.Id.editTextValue);
            // The amount starts at the full available balance, formatted with the currency symbol,
            // so searching without editing asks for the whole available value.
            mValueEditText.Text = ValueFormat.FormatWithCurrencySymbol(mBatchAnticipationInfoModel.TotalBalanceAvailable);
            mValueEditText.TextChanged += OnTextChange;

            mAvailableValueText = FindViewById<TextView>(Resource.Id.textView_available_value);
            mAvailableValueText.Text = "Valor disponível: " + ValueFormat.FormatWithCurrencySymbol(mBatchAnticipationInfoModel.TotalBalanceAvailable);

            var spinnerBillingType = FindViewById<GarmeroSpinner>(Resource.Id.spinner_billingType);
            var spinnerPrioritizeType = FindViewById<GarmeroSpinner>(Resource.Id.spinner_prioritize_type);

            // The billing type spinner exists only when boleto anticipation is allowed. Otherwise
            // mBillingTypeSpinnerAdapter stays null, which FetchPaymentsAndInstallments checks
            // before reading it.
            if (mBatchAnticipationInfoModel.CanAnticipateBoleto)
            {
                mBillingTypeSpinnerAdapter = new DefaultGarmeroSpinnerAdapter<BillingTypeEnum?>(this);
                mBillingTypeSpinnerAdapter.SetPrompt(Resource.String.billing_type);
                mBillingTypeSpinnerAdapter.ShouldTranslate(true);
                mBillingTypeSpinnerAdapter.SetData(new List<BillingTypeEnum?>
                {
                    BillingTypeEnum.BOLETO,
                    BillingTypeEnum.CREDIT_CARD
                });
                spinnerBillingType.Adapter = mBillingTypeSpinnerAdapter;
                mBillingTypeSpinnerAdapter.OnItemSelected += OnItemSelected;
            }
            else
            {
                spinnerBillingType.SetParentVisible(false);
            }

            mPrioritizeTypeAdapter = new DefaultGarmeroSpinnerAdapter<BatchAnticipationPrioritizeType>(this);
            mPrioritizeTypeAdapter.SetTranslatePrefix("batch_anticipation_prioritize_type_");
            // The options come from EnumUtils.GetListEnum for BatchAnticipationPrioritizeType,
            // each translated with the batch_anticipation_prioritize_type_ prefix.
            mPrioritizeTypeAdapter.SetData(EnumUtils.GetListEnum<BatchAnticipationPrioritizeType>());
            spinnerPrioritizeType.Adapter = mPrioritizeTypeAdapter;

            mSearchPaymentsButton = FindViewById<GarmeroButton>(Resource.Id.buttonSearchPayments);
            mSearchPaymentsButton.OnClick = () =>
            {
                // The first check rejects an amount that parses to zero and uses the zero-amount
                // validation message.
                if (mValueEditText.IsInvalid(this, text => !DecimalUtils.IsZero(text.ToDecimal()), true, Resource.String.validation_amount_to_withdraw_zero)) return;

                // The second check compares the typed amount with TotalBalanceAvailable. With
                // 1,000.00 available, typing 1,500.00 makes the condition false, and the
                // available-value label turns to the warning color until the text changes again.
                if (mValueEditText.IsInvalid(this, text => text.ToDecimal() <= mBatchAnticipationInfoModel.TotalBalanceAvailable))
                {
                    mAvailableValueText.SetTextColor(ColorUtils.WARNING);
                    return;
                }

                GarmeroMainThread.InvokeOnMainThreadAsync(FetchPaymentsAndInstallments);
            };
        }

        private void OnItemSelected(BillingTypeEnum? billingType)
        {
            // The button follows the balance of the chosen type: with a credit card balance of 0,
            // choosing CREDIT_CARD disables the search. A null or any other selection enables it.
            if (billingType == BillingTypeEnum.CREDIT_CARD)
            {
                mSearchPaymentsButton.SetEnabled(mBatchAnticipationInfoModel.CreditCardBalanceAvailable > decimal.Zero);
                return;
            }

            if (billingType == BillingTypeEnum.BOLETO)
            {
                mSearchPaymentsButton.SetEnabled(mBatchAnticipationInfoModel.BoletoBalanceAvailable > decimal.Zero);
                return;
            }

            mSearchPaymentsButton.SetEnabled(true);
        }

        private void OnTextChange(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            // Only edits to the amount field react here. Resetting the label color clears the
            // warning set by the search button as soon as the amount is edited.
            if (sender == mValueEditText)
            {
                mAvailableValueText.SetTextColor(ColorUtils.BLACK_54);
                mValueEditText.ApplyMoneyMask(OnTextChange);
            }
        }

        private async Task FetchPaymentsAndInstallments()
        {
            var progressDialog = GarmeroProgressDialog.Create(this, "Procurando cobranças...");

            var value = mValueEditText.Text.ToDecimal();
            // UNDEFINED is sent when no billing type spinner exists. When the spinner exists, a
            // null selection becomes the enum's default value through GetValueOrDefault.
            var billingType = BillingTypeEnum.UNDEFINED;

            if (mBillingTypeSpinnerAdapter.IsNotNull())
            {
                billingType = mBillingTypeSpinnerAdapter.CurrentItem.GetValueOrDefault();
            }

            var response = await ApiAnticipationActions.ListPaymentsAndInstallmentsAvailableForAnticipation(value, billingType, mPrioritizeTypeAdapter.CurrentItem);

            progressDialog.Dismiss();

            // On success the result decides the next screen. No items shows a notice and stays
            // here. Any boleto item opens the item list with false. Otherwise the summary opens
            // directly.
            if (response.GetResponse(out BatchAnticipationSearchResultModel searchResultModel))
            {
                if (!searchResultModel.Items.Any())
                {
                    GarmeroSnackbar.Build(this)
                        .WithText("Nenhuma cobrança foi encontrada com os críterios informados")
                        .WithActionText(Resource.String.all_ok)
                        .Show();

                    return;
                }

                if (searchResultModel.HasAnyBoletoItem())
                {
                    BatchAnticipationItemsActivity.Start(this, searchResultModel, false);
                    return;
                }

                BatchAnticipationSummaryActivity.Start(this, searchResultModel);
                return;
            }

            // A failed request shows the response's error message with a try-again action.
            GarmeroSnackbar.Build(this)
                .WithText(response.ErrorMessage)
                .WithActionText(Resource.String.try_again)
                .Show();
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            // Home goes through OnBackPressed so it gets the same close animation.
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            ActivityUtils.CloseActivityToRight(this);
        }

        public static void Start(Activity activity, BatchAnticipationInfoModel anticipationInfoModel)
        {
            var intent = new Intent(activity, typeof(BatchAnticipationFilterActivity));
            intent.PutModel(anticipationInfoModel);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
