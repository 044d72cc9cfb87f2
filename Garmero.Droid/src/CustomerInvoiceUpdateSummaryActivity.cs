/*
 * Shows a read-only summary of a pending invoice update and submits it. Start puts two models in
 * the intent: the summary under the default key and the invoice under CUSTOMER_INVOICE_MODEL.
 * OnCreate reads both back, and FillFields decides whether the apply-on-payments switch and the
 * billing value rows appear. The update button calls CustomerInvoiceHelper.Update with the switch
 * choice. Its callback records the returned invoice with SetNecessaryUpdate and leaves the screen.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Services;
using Garmero.Droid.Utils.Views;
using AndroidX.AppCompat.Widget;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class CustomerInvoiceUpdateSummaryActivity : BaseCompatActivity
    {
        public static int REQUEST_CODE = 781;

        CustomerInvoiceModel mCustomerInvoiceModel;
        CustomerInvoiceUpdateSummaryModel mCustomerInvoiceUpdateSummaryModel;

        TextView mEffectiveDate;
        TextView mInvoiceValue;
        TextView mTotalTaxValue;
        TextView mTaxRetainedInfo;
        SwitchCompat mApplyValueOnPaymentsSwitch;
        TextView mUpdatedBillingValueLabel;
        TextView mUpdatedBillingValueText;
        TextView mDeductionsValue;
        TextView mBaseFiscalValue;
        TextView mRentainIss;
        TextView mWillNotChangeInstallmentPaymentsInfo;

        GarmeroButton mUpdateButton;

        protected override int LayoutResource => Resource.Layout.activity_customer_invoice_update_summary;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            OverridePendingTransition(Resource.Animation.fade_in_anim, Resource.Animation.fade_in_anim);

            SetToolbarTitle(Resource.String.customer_invoice_summary_title);

            mCustomerInvoiceUpdateSummaryModel = Intent.GetModel<CustomerInvoiceUpdateSummaryModel>();
            mCustomerInvoiceModel = Intent.GetModel<CustomerInvoiceModel>(IntentModelKeys.CUSTOMER_INVOICE_MODEL);

            mEffectiveDate = FindViewById<TextView>(Resource.Id.customer_invoice_update_summary_effective_date);
            mInvoiceValue = FindViewById<TextView>(Resource.Id.customer_invoice_update_summary_invoice_value);
            mTotalTaxValue = FindViewById<TextView>(Resource.Id.customer_invoice_update_summary_total_tax_value);
            mTaxRetainedInfo = FindViewById<TextView>(Resource.Id.customer_invoice_update_summary_retain_information);
            mApplyValueOnPaymentsSwitch = FindViewById<SwitchCompat>(Resource.Id.customer_invoice_update_summary_should_apply_on_payments);
            mWillNotChangeInstallmentPaymentsInfo = FindViewById<TextView>(Resource.Id.customer_invoice_update_summary_will_not_change_installment_payments_info);
            mUpdatedBillingValueLabel = FindViewById<TextView>(Resource.Id.customer_invoice_update_summary_updated_billing_value_label);
            mUpdatedBillingValueText = FindViewById<TextView>(Resource.Id.customer_invoice_update_summary_updated_billing_value);
            mDeductionsValue = FindViewById<TextView>(Resource.Id.customer_invoice_update_summary_deductions_value);
            mBaseFiscalValue = FindViewById<TextView>(Resource.Id.customer_invoice_update_summary_base_fiscal_value);
            mRentainIss = FindViewById<TextView>(Resource.Id.customer_invoice_update_summary_retain_iss);
            mUpdateButton = FindViewById<GarmeroButton>(Resource.Id.customer_invoice_update_summary_update_button);

            // The switch wording depends on whether the invoice is an installment or a payment.
            if (mCustomerInvoiceModel.IsInstallment())
            {
                mApplyValueOnPaymentsSwitch.Text = "Atualizar o valor do parcelamento com os impostos já descontados";
            }
            else
            {
                mApplyValueOnPaymentsSwitch.Text = "Atualizar valor da cobrança com os impostos já descontados";
            }

            // Each toggle swaps the billing label and amount between the current and the updated
            // payment value.
            mApplyValueOnPaymentsSwitch.CheckedChange += (sender, args) => OnApplyValueOnPaymentsCheckedChanged(args.IsChecked);

            mUpdateButton.OnClick = () =>
            {
                // A hidden switch still keeps its checked state, so visibility is tested too; when
                // the switch is hidden, false is always sent.
                var applyOnPayments = ViewVisibilityUtils.IsVisible(mApplyValueOnPaymentsSwitch) && mApplyValueOnPaymentsSwitch.Checked;
                // When Update invokes the callback, its CreateModel result is stored before
                // OnBackPressed closes the screen.
                CustomerInvoiceHelper.Update(mCustomerInvoiceModel, this, applyOnPayments, updatedInvoiceModel =>
                {
                    SetNecessaryUpdate(updatedInvoiceModel.CreateModel());
                    OnBackPressed();
                });
            };

            FillFields();
        }

        /// <summary>
        /// Picks one of four labels from two choices, applied or not and installment or payment.
        /// Applied shows UpdatedPaymentValue and not applied shows CurrentPaymentValue, both with
        /// the currency symbol.
        /// </summary>
        void OnApplyValueOnPaymentsCheckedChanged(bool apply)
        {
            if (apply)
            {
                if (mCustomerInvoiceModel.IsInstallment())
                {
                    mUpdatedBillingValueLabel.Text = AndroidString.Get(Resource.String.customer_invoice_update_installment_summary_updated_billing_value);
                }
                else
                {
                    mUpdatedBillingValueLabel.Text = AndroidString.Get(Resource.String.customer_invoice_update_payment_summary_updated_billing_value);
                }
                mUpdatedBillingValueText.Text = ValueFormat.FormatWithCurrencySymbol(mCustomerInvoiceUpdateSummaryModel.UpdatedPaymentValue);
            }
            else
            {
                if (mCustomerInvoiceModel.IsInstallment())
                {
                    mUpdatedBillingValueLabel.Text = AndroidString.Get(Resource.String.customer_invoice_update_installment_summary_billing_value);
                }
                else
                {
                    mUpdatedBillingValueLabel.Text = AndroidString.Get(Resource.String.customer_invoice_update_payment_summary_billing_value);
                }
                mUpdatedBillingValueText.Text = ValueFormat.FormatWithCurrencySymbol(mCustomerInvoiceUpdateSummaryModel.CurrentPaymentValue);
            }
        }

        void FillFields()
        {
            mEffectiveDate.Text = mCustomerInvoiceUpdateSummaryModel.EffectiveDateFormatted;
            mInvoiceValue.Text = ValueFormat.FormatWithCurrencySymbol(mCustomerInvoiceUpdateSummaryModel.Value);
            // The invoice value and calculation base come from the summary model. Total retained
            // taxes, deductions and the retain-ISS flag come from the invoice model.
            mTotalTaxValue.Text = ValueFormat.FormatWithCurrencySymbol(mCustomerInvoiceModel.CalculateTotalRetainedTaxesValue());

            // The retained-taxes message row is shown only when InvoiceService.HasTaxes is true
            // for the invoice's taxes.
            if (InvoiceService.HasTaxes(mCustomerInvoiceModel.Taxes))
            {
                mTaxRetainedInfo.SetVisible(true);
                mTaxRetainedInfo.Text = mCustomerInvoiceModel.BuildRetainedTaxesMessageText();
            }
            else mTaxRetainedInfo.SetVisible(false);

            // Needs update and not once-for-all shows the switch and billing rows and hides the
            // notice. Once-for-all hides them and shows the notice that installment payments will
            // not change. Neither flag hides all four views.
            if (mCustomerInvoiceUpdateSummaryModel.PaymentValueNeedsToBeUpdated && !mCustomerInvoiceUpdateSummaryModel.InvoiceOnceForAllPayments)
            {
                // Called with the switch's current state so the label and amount are filled before
                // the rows appear; CheckedChange only covers later toggles.
                OnApplyValueOnPaymentsCheckedChanged(mApplyValueOnPaymentsSwitch.Checked);

                mApplyValueOnPaymentsSwitch.SetVisible(true);
                mUpdatedBillingValueLabel.SetVisible(true);
                mUpdatedBillingValueText.SetVisible(true);
                mWillNotChangeInstallmentPaymentsInfo.SetVisible(false);
            }
            else
            {
                mApplyValueOnPaymentsSwitch.SetVisible(false);
                mUpdatedBillingValueLabel.SetVisible(false);
                mUpdatedBillingValueText.SetVisible(false);
                mWillNotChangeInstallmentPaymentsInfo.SetVisible(mCustomerInvoiceUpdateSummaryModel.InvoiceOnceForAllPayments);
            }

            mDeductionsValue.Text = ValueFormat.FormatWithCurrencySymbol(mCustomerInvoiceModel.Deductions);
            mBaseFiscalValue.Text = ValueFormat.FormatWithCurrencySymbol(mCustomerInvoiceUpdateSummaryModel.InvoiceCalculationBase);
            mRentainIss.Text = mCustomerInvoiceModel.Taxes.RetainIss ? "Sim" : "Não";
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        /// <summary>
        /// No unsaved-changes prompt here: base handling runs first, then CloseActivityToRight. The
        /// update callback also leaves through this method.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            ActivityUtils.CloseActivityToRight(this);
        }

        /// <summary>
        /// The summary goes under the default key and the invoice under CUSTOMER_INVOICE_MODEL,
        /// matching the two reads in OnCreate.
        /// </summary>
        public static void Start(Activity activity, CustomerInvoiceModel customerInvoiceModel, CustomerInvoiceUpdateSummaryModel customerInvoiceUpdateSummaryModel)
        {
            Intent intent = new Intent(activity, typeof(CustomerInvoiceUpdateSummaryActivity));
            intent.PutModel(customerInvoiceUpdateSummaryModel);
            intent.PutModel(IntentModelKeys.CUSTOMER_INVOICE_MODEL, customerInvoiceModel);

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
