/*
 * Shows a read-only summary of a payment built by a wizard and lets the user finalize it. OnCreate
 * binds the display views, reads the payment model, summary model and interest map from the
 * intent, and then RetrieveFields fills each section and shows or hides it from those models.
 * SetInvoiceTaxes, SetInvoiceDetail, SetNotifications and SetInterestFineAndDiscount each fill one
 * section, adding rows through AddDisplayTextOnContainer where the number of rows varies. The
 * finalize button passes the same payment model and interest map to WizardUtils.CreatePayment, and
 * back and home both close with a slide-out animation.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.LayoutParams;
using Newtonsoft.Json;
using System;
using System.Linq;
using Garmero.Droid.Components;
namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class WizardSummaryActivity : BaseCompatActivity
    {
        /// <summary>
        /// The payment being created, read from the intent extra "paymentModel"; it drives the
        /// charge type branches and is the base amount for the fine, discount and interest figures.
        /// </summary>
        PaymentWizardModel mPaymentModel;
        /// <summary>
        /// Server-side figures for the summary (fees, net values, invoice, notifications), read
        /// from the intent extra "summaryModel".
        /// </summary>
        WizardSummaryModel mSummaryModel;
        /// <summary>
        /// Holds the "fine", "fineType", "discount", "discountType" and "interest" entries used for
        /// the interest section, and is passed unchanged to CreatePayment.
        /// </summary>
        Map interestMap;

        GarmeroDisplayText mChargeTypeText;
        GarmeroDisplayText mValueText;
        GarmeroDisplayText mDueDateText;
        GarmeroDisplayText mSubscriptionEndDateText;
        GarmeroDisplayText mBillingTypeText;
        GarmeroDisplayText mCustomerAccountNameText;
        GarmeroDisplayText mPostalServiceDeliveryDateText;
        GarmeroDisplayText mNotificationTypeText;
        GarmeroDisplayText mPaymentValueText;
        GarmeroDisplayText mNetValueText;
        GarmeroDisplayText mFeeValueText;
        GarmeroDisplayText mPostalServiceFeeText;
        GarmeroDisplayText mInvoiceFeeText;
        GarmeroDisplayText mSubTotalText;
        GarmeroDisplayText mInterestValueText;
        GarmeroDisplayText mFineValueText;
        GarmeroDisplayText mDiscountTextView;
        GarmeroDisplayText mAnticipationFeeText;

        /// <summary>
        /// Container of the receivables block, hidden as a whole when the billing type is
        /// undefined.
        /// </summary>
        HeaderLineDivisorView mLayoutRecebimentos;
        TextView mAskCustomerMessageText;

        GarmeroButton mFinalizeButton;

        protected override int LayoutResource { get { return Resource.Layout.activity_wizard_summary; } }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            WizardTracker.SummaryOpen();
            
            SetToolbarTitle(Resource.String.payment_wizard_title_resume);
            OverridePendingTransition(Resource.Animation.slide_in_dialog_right, Resource.Animation.slide_in_dialog_right);

            mChargeTypeText = this.FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummaryChargeType);
            mValueText = this.FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummaryChargeValue);
            mDueDateText = this.FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummaryDueDate);
            mSubscriptionEndDateText = this.FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummarySubscriptionEndDate);
            mBillingTypeText = this.FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummaryBillingType);
            mCustomerAccountNameText = this.FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummaryCustomerAccountName);
            mPostalServiceDeliveryDateText = this.FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummaryPostalServiceDeliveryDate);
            mNotificationTypeText = this.FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummaryNotificationType);
            mPaymentValueText = this.FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummaryPaymentValue);
            mNetValueText = this.FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummaryNetValue);
            mFeeValueText = this.FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummaryFeeValue);
            mPostalServiceFeeText = this.FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummaryPostalServiceFee);
            mInvoiceFeeText = this.FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummaryInvoiceFee);
            mSubTotalText = this.FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummarySubTotal);
            mInterestValueText = this.FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummaryInterestValue);
            mFineValueText = this.FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummaryFineValue);
            mDiscountTextView = this.FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummaryDiscountValue);
            mAnticipationFeeText = this.FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummaryAnticipationFee);

            mAskCustomerMessageText = this.FindViewById<TextView>(Resource.Id.wizardSummaryAskCustomerMessage);
            mLayoutRecebimentos = this.FindViewById<HeaderLineDivisorView>(Resource.Id.wizardSummaryLayoutRecebimentos);

            mFinalizeButton = this.FindViewById<GarmeroButton>(Resource.Id.wizarSummaryFinalizeButton);
            // The lambda reads mPaymentModel and interestMap when the button is clicked, so it
            // sees the values assigned further down in OnCreate, not the nulls present at this
            // point.
            mFinalizeButton.OnClick = async () =>
            {
                await WizardUtils.CreatePayment(this, mPaymentModel, interestMap);
            };

            mPaymentModel = IntentUtils.GetModel<PaymentWizardModel>(Intent, "paymentModel");
            mSummaryModel = IntentUtils.GetModel<WizardSummaryModel>(Intent, "summaryModel");

            interestMap = IntentUtils.GetModel<Map>(Intent, "interestMap");

            // The phone call send type is added before RetrieveFields, so the send type count
            // check and the joined notification type text both include it.
            if (mSummaryModel.HasPhoneCallNotification())
                mPaymentModel.AddSendType(SendTypeEnum.PHONE_CALL);

            var aboutTaxLbl = FindViewById<CustomTextView>(Resource.Id.aboutTaxLbl);
            // The label is disabled while the web view opens and re-enabled after 1000 ms, so a
            // double tap doesn't open two pages.
            aboutTaxLbl.Click += delegate
            {
                aboutTaxLbl.Enabled = false;
                WebViewActivity.Start(this, "Taxas E Repasses de Valor", GarmeroInfo.TaxesUrl, false, 0, false);
                ViewUtils.EnableAfter(aboutTaxLbl, 1000);
            };

            // Runs only after all views are bound and both models and the map are read, because
            // every branch in it dereferences them.
            RetrieveFields();

            AfterPosted += delegate
            {
                // Without a disabled reason no alert is shown at all.
                if (string.IsNullOrEmpty(mSummaryModel.AnticipationDisabledReason)) return;

                // The alert is built 500 ms after the post, once the screen is up, and cannot be
                // cancelled, so the user has to confirm it with OK.
                ActionUtils.RunAfter(delegate
                {
                    var anticipationDisabledAlert = MaterialDialogManager.Create(this, Resource.String.attention, mSummaryModel.AnticipationDisabledReason);
                    anticipationDisabledAlert?.SetCancelable(false);
                    anticipationDisabledAlert?.SetPositiveButton(Resource.String.ok);
                }, 500);
            };
        }

        /// <summary>
        /// Fills every summary section from mPaymentModel and mSummaryModel. Later steps overwrite
        /// earlier ones: the payment value text set from Value is replaced by the installment gross
        /// value for installments, and the undefined branch hides fields that the postal and
        /// invoice steps made visible, so the order of these steps matters.
        /// </summary>
        public void RetrieveFields()
        {
            // For an installment charge of 3 installments with Value 100 the text reads "3
            // parcelas de" followed by the formatted 100 and, in parentheses, the formatted result
            // of CalculateInstallmentTotalValue.
            if (mPaymentModel.ChargeType == ChargeTypeEnum.INSTALLMENT)
                mValueText.SetText($"{mPaymentModel.Installments} parcelas de {ValueFormat.FormatWithCurrencySymbol(mPaymentModel.Value)} ({ValueFormat.FormatWithCurrencySymbol(mPaymentModel.CalculateInstallmentTotalValue())})");
            else if (mPaymentModel.ChargeType == ChargeTypeEnum.RECURRENT)
                mValueText.SetText($"{ValueFormat.FormatWithCurrencySymbol(mPaymentModel.Value)} ({Locales.Translate(mPaymentModel.SubscriptionCycle).ToLower()})");
            else
                mValueText.SetText(ValueFormat.FormatWithCurrencySymbol(mPaymentModel.Value));

            mDueDateText.SetText(DateFormat.GetDateFormatted(mPaymentModel.DueDate));

            // The end date is shown only for recurrent charges that carry one; a null end date
            // hides the field.
            if (mPaymentModel.ChargeType.IsRecurrent() && mPaymentModel.SubscriptionEndDate != null)
                mSubscriptionEndDateText.SetText(DateFormat.GetDateFormatted(mPaymentModel.SubscriptionEndDate.Value));
            else
                mSubscriptionEndDateText.SetVisible(false);

            if (mPaymentModel.IsUndefined())
            {
                // With no billing type chosen, both BOLETO and PIX are shown, joined by " ou ".
                var undefinedLabel = $"{Locales.Translate(BillingTypeEnum.BOLETO)} ou {Locales.Translate(BillingTypeEnum.PIX)}";

                mBillingTypeText.SetText(undefinedLabel);
            }
            else
                mBillingTypeText.SetText(Locales.Translate(mPaymentModel.BillingType));

            mCustomerAccountNameText.SetText(mPaymentModel.CustomerName);

            // This only hides the field; the text is still set further down, as an empty string
            // when the list is empty.
            if (mPaymentModel.SendType.Count == 0)
                mNotificationTypeText.SetVisible(false);

            // Delivery date and postal fee are only shown here; when postal delivery is off they
            // keep whatever visibility the layout gives them.
            if (mSummaryModel.IsToSendByPostalService)
            {
                mPostalServiceDeliveryDateText.SetVisible(true);
                mPostalServiceFeeText.SetVisible(true);

                mPostalServiceDeliveryDateText.SetText(mSummaryModel.PostalServiceEstimatedDeliveryDate);
                mPostalServiceFeeText.SetText(ValueFormat.FormatWithCurrencySymbol(mSummaryModel.PostalServiceFee));
            }

            if (mSummaryModel.HasInvoice)
            {
                mInvoiceFeeText.SetVisible(true);
                mInvoiceFeeText.SetText(ValueFormat.FormatWithCurrencySymbol(mSummaryModel.InvoiceFee));

                // When the invoice updates the payment, the hint states that the value shown
                // already has the taxes deducted.
                if (mPaymentModel.Invoice.UpdatePayment)
                    mPaymentValueText.SetHint("Valor atualizado da cobrança (impostos descontados)");

                // Both invoice sections are filled only when the summary has an invoice, since
                // they read mSummaryModel.Invoice.
                SetInvoiceTaxes();
                SetInvoiceDetail();
            }

            if (mSummaryModel.ReceiptTypeEnum.IsAnticipation())
            {
                mAnticipationFeeText.SetVisible(true);
                mAnticipationFeeText.SetText(ValueFormat.FormatWithCurrencySymbol(mSummaryModel.AnticipationFee));
            }

            // Notification rows are added to their container before the notification type text is
            // set below.
            SetNotifications();

            mNotificationTypeText.SetText(string.Join(" / ", mPaymentModel.SendType.Select(n => Locales.Translate(n)).ToList()));

            mChargeTypeText.SetText(Locales.Translate(mPaymentModel.ChargeType));
            mPaymentValueText.SetText(ValueFormat.FormatWithCurrencySymbol(mSummaryModel.Value));

            // An undefined billing type leaves the fee and net value to the customer's choice, so
            // the value, fee, postal, invoice and receivables fields are hidden and a message
            // about asking the customer is shown instead.
            if (mPaymentModel.IsUndefined())
            {
                mPaymentValueText.SetVisible(false);
                mPostalServiceFeeText.SetVisible(false);
                mFeeValueText.SetVisible(false);
                mInvoiceFeeText.SetVisible(false);
                mLayoutRecebimentos.SetVisible(false);

                mAskCustomerMessageText.SetVisible(true);
            }
            else
            {
                mPaymentValueText.SetVisible(true);
                mLayoutRecebimentos.SetVisible(true);

                // For credit card only payments the fee is shown with the summary's default
                // description, e.g. "<description> ( <formatted fee> ) ".
                if (mPaymentModel.IsOnlyCreditCard())
                    mFeeValueText.SetText($"{mSummaryModel.DefaultDescription} ( {ValueFormat.FormatWithCurrencySymbol(mSummaryModel.Fee)} ) ");
                else
                    mFeeValueText.SetText(ValueFormat.FormatWithCurrencySymbol(mSummaryModel.Fee));

                // The next-installments values are filled only for an anticipated installment
                // charge whose next installments have a nonzero net value.
                if (mSummaryModel.ReceiptTypeEnum.IsAnticipation() &&
                    mSummaryModel.ChargeTypeEnum.IsInstallment() &&
                    mSummaryModel.NetValueOfNextInstallments != 0m)
                {
                    var netValueAmountForNextInstallments = GarmeroDisplayText.Find(View, Resource.Id.wizardSummaryNetValueAmountForNextInstallments);
                    var netValueOfNextInstallments = GarmeroDisplayText.Find(View, Resource.Id.wizardSummaryNetValueOfNextInstallments);

                    netValueAmountForNextInstallments.SetText(ValueFormat.FormatWithCurrencySymbol(mSummaryModel.NetValueWithAnticipation));
                    netValueOfNextInstallments.SetText(ValueFormat.FormatWithCurrencySymbol(mSummaryModel.NetValueOfNextInstallments));
                }

                // The net value hint depends on the charge type; for recurrent charges it includes
                // the lower-cased, translated cycle.
                if (mPaymentModel.ChargeType == ChargeTypeEnum.RECURRENT)
                {
                    mNetValueText.SetHint(AndroidString.Get(Resource.String.wizard_summary_net_value_hint_recurrent, Locales.Translate(mPaymentModel.SubscriptionCycle).ToLower()));
                    mNetValueText.SetText(ValueFormat.FormatWithCurrencySymbol(mSummaryModel.NetValue));
                }
                else if (mPaymentModel.ChargeType == ChargeTypeEnum.INSTALLMENT)
                {
                    // For installments the payment value shows the gross value of one installment
                    // in place of the total set above.
                    mPaymentValueText.SetText(ValueFormat.FormatWithCurrencySymbol(mSummaryModel.InstallmentGrossValue));

                    mNetValueText.SetHint(Resource.String.wizard_summary_net_value_hint_installment);
                    mNetValueText.SetText(ValueFormat.FormatWithCurrencySymbol(mSummaryModel.NetValue));

                    // The subtotal is shown only for installment charges that are not credit card
                    // only.
                    if (!mPaymentModel.IsOnlyCreditCard())
                    {
                        mSubTotalText.SetText(ValueFormat.FormatWithCurrencySymbol(mSummaryModel.Subtotal));
                        mSubTotalText.SetVisible(true);
                    }
                }
                else
                {
                    mNetValueText.SetHint(Resource.String.wizard_summary_net_value_hint);
                    mNetValueText.SetText(ValueFormat.FormatWithCurrencySymbol(mSummaryModel.NetValue));
                }

                if (!mPaymentModel.IsUndefined())
                {
                    mNetValueText.SetVisible(true);
                    mAskCustomerMessageText.SetVisible(false);
                }
                else
                {
                    mNetValueText.SetVisible(false);
                    mAskCustomerMessageText.SetVisible(true);
                }
            }

            var legendaryInterestPaymentLinearLayout = FindViewById<HeaderLineDivisorView>(Resource.Id.wizardSummaryLayoutInterestValues);

            // The interest, fine and discount block is filled and shown only when the map has any
            // of these values; otherwise the whole block is hidden.
            if (InterestFineDiscountValidation.HasAny(interestMap))
            {
                SetInterestFineAndDiscount();

                legendaryInterestPaymentLinearLayout.SetVisible(true);
            }
            else
                legendaryInterestPaymentLinearLayout.SetVisible(false);
        }

        /// <summary>
        /// Shows the invoice detail container and fills it with the ISS percentage, the deductions
        /// (hidden when zero), the estimated effective date, and the invoice value titled by
        /// GetInvoiceDetailTitle.
        /// </summary>
        void SetInvoiceDetail()
        {
            FindViewById<HeaderLineDivisorView>(Resource.Id.wizardSummaryInvoiceDetailContainer).SetVisible();

            FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummaryInvoiceTaxesIss).SetText(ValueFormat.FormatPercentage(mSummaryModel.Invoice.Taxes.IssTax));

            var taxDeductionsTextView = FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummaryInvoiceTaxesDeductions);

            if (mSummaryModel.Invoice.Deductions.IsZero())
                taxDeductionsTextView.SetVisible(false);
            else
            {
                taxDeductionsTextView.SetText(ValueFormat.FormatWithCurrencySymbol(mSummaryModel.Invoice.Deductions));
                taxDeductionsTextView.SetVisible(true);
            }

            FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummaryInvoiceEstimateEffectiveDate).SetText(mSummaryModel.Invoice.EstimatedEffectiveDateDescription);

            var invoiceValue = FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummaryInvoiceValue);

            invoiceValue.SetHint(mSummaryModel.GetInvoiceDetailTitle());
            invoiceValue.SetText(ValueFormat.FormatWithCurrencySymbol(mSummaryModel.Invoice.Value));
        }

        /// <summary>
        /// Shows the retained taxes block with one row for each tax whose percentage is nonzero, in
        /// the order COFINS, CSLL, INSS, IR, PIS, then the total and an info text. When the total
        /// retained value is zero, the block is hidden and nothing is added. Rows are appended to
        /// the content layout, so each call adds another set of rows.
        /// </summary>
        void SetInvoiceTaxes()
        {
            var invoiceTaxesLinearLayout = FindViewById<HeaderLineDivisorView>(Resource.Id.wizardSummaryLayoutInvoiceTaxes);

            if (mSummaryModel.Invoice.Taxes.TotalRetainedTaxesValue == 0)
            {
                invoiceTaxesLinearLayout.SetVisible(false);
                return;
            }

            invoiceTaxesLinearLayout.SetVisible(true);
            invoiceTaxesLinearLayout.SetHeaderText(mSummaryModel.GetInvoiceRetainedTaxesTitle());

            var taxesContentLayout = FindViewById<LinearLayout>(Resource.Id.wizardSummaryLayoutInvoiceTaxesContent);

            // Each row reads as a percentage and an amount, e.g. a percentage of 3 and a value of
            // 30 give the formatted 3 followed by the formatted 30 in parentheses.
            void AddTax(string title, decimal percentege, decimal value)
            {
                AddDisplayTextOnContainer(title, $"{ValueFormat.FormatPercentage(percentege)} ({ValueFormat.FormatWithCurrencySymbol(value)})", taxesContentLayout);
            }

            var taxes = mSummaryModel.Invoice.Taxes;

            if (!taxes.CofinsPercentage.IsZero())
                AddTax("COFINS", taxes.CofinsPercentage, taxes.CofinsValue);

            if (!taxes.CsllPercentage.IsZero())
                AddTax("CSLL", taxes.CsllPercentage, taxes.CsllValue);

            if (!taxes.InssPercentage.IsZero())
                AddTax("INSS", taxes.InssPercentage, taxes.InssValue);

            if (!taxes.IrPercentage.IsZero())
                AddTax("IR", taxes.IrPercentage, taxes.IrValue);

            if (!taxes.PisPercentage.IsZero())
                AddTax("PIS", taxes.PisPercentage, taxes.PisValue);

            FindViewById<GarmeroDisplayText>(Resource.Id.wizardSummaryInvoiceTaxesTotalValue).SetText(ValueFormat.FormatWithCurrencySymbol(mSummaryModel.Invoice.Taxes.TotalRetainedTaxesValue));

            FindViewById<TextView>(Resource.Id.wizardSummaryLayoutInvoiceTaxesInformation).Text = mSummaryModel.Invoice.Taxes.BuildRetainedTaxesInfoText();
        }

        /// <summary>
        /// Creates a display row with the title as hint and the body as text, adds it to the
        /// container at full width and wrapped height, and then sets a 16 dp top margin once the
        /// view holds those layout params.
        /// </summary>
        void AddDisplayTextOnContainer(string title, string body, IViewManager container)
        {
            var displayText = new GarmeroDisplayText(this);

            displayText.SetHint(title);
            displayText.SetText(body);

            container.AddView(displayText, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

            displayText.SetMarginTopInDp(16);
        }

        /// <summary>
        /// A FIXED fine or discount is shown as a plain amount; any other type is treated as a
        /// percentage of mPaymentModel.Value and shown with the derived amount, e.g. fine 2 on a
        /// Value of 150 gives 2 / 100 * 150 = 3. Interest is always shown as a percentage with its
        /// amount derived the same way.
        /// </summary>
        void SetInterestFineAndDiscount()
        {
            var fineTypeEnum = interestMap.GetValue("fineType").GetEnum<TypeEnum>();
            var discountTypeEnum = interestMap.GetValue("discountType").GetEnum<TypeEnum>();
            var fine = interestMap.GetValue<decimal>("fine");
            var discount = interestMap.GetValue<decimal>("discount");
            var interest = interestMap.GetValue<decimal>("interest");

            if (fineTypeEnum == TypeEnum.FIXED)
                mFineValueText.SetText(ValueFormat.FormatWithCurrencySymbol(fine));
            else
                mFineValueText.SetText($"{ValueFormat.FormatPercentage(fine)} ({ValueFormat.FormatWithCurrencySymbol((fine / 100) * mPaymentModel.Value)})");

            if (discountTypeEnum == TypeEnum.FIXED)
                mDiscountTextView.SetText(ValueFormat.FormatWithCurrencySymbol(discount));
            else
                mDiscountTextView.SetText($"{ValueFormat.FormatPercentage(discount)} ({ValueFormat.FormatWithCurrencySymbol((discount / 100) * mPaymentModel.Value)})");

            mInterestValueText.SetText($"{ValueFormat.FormatPercentage(interest)} ({ValueFormat.FormatWithCurrencySymbol((interest / 100) * mPaymentModel.Value)})");
        }

        /// <summary>
        /// Adds one row for each notification built from the summary model, with the description as
        /// title and the fee as text; when no notifications come back, the section is hidden and
        /// nothing is added.
        /// </summary>
        void SetNotifications()
        {
            var rootLayout = FindViewById<HeaderLineDivisorView>(Resource.Id.wizardSummaryNotificationContent);
            var notifications = WizardService.BuildNotifications(mSummaryModel);

            if (notifications.IsNullOrEmpty())
            {
                rootLayout.SetVisible(false);
                return;
            }

            rootLayout.SetVisible(true);

            notifications.ForEach(notification =>
            {
                AddDisplayTextOnContainer(notification.Description, notification.Fee, rootLayout);
            });
        }

        public override void OnHomeButtonClick()
        {
            // The activity is finished with the slide-out animation before the base home handling
            // runs.
            CloseActivity();
            base.OnHomeButtonClick();
        }

        public void CloseActivity()
        {
            Finish();
            OverridePendingTransition(Resource.Animation.slide_out_dialog_left, Resource.Animation.slide_out_dialog_left);
        }

        /// <summary>
        /// Base back handling is not called, so back only finishes the activity through
        /// CloseActivity with the matching slide-out animation.
        /// </summary>
        public override void OnBackPressed()
        {
            CloseActivity();
        }

        /// <summary>
        /// Copies the caller's extras into the intent and stores both models under the keys
        /// OnCreate reads. Start doesn't add "interestMap" itself, so that entry has to arrive
        /// through the extras bundle for the interest section and CreatePayment.
        /// </summary>
        public static void Start(Activity activity, Bundle extras, WizardSummaryModel wizardSummaryModel, PaymentWizardModel paymentWizardModel)
        {
            var intent = new Intent(activity, typeof(WizardSummaryActivity));

            intent.PutExtras(extras);
            IntentUtils.PutModel(intent, "summaryModel", wizardSummaryModel);
            IntentUtils.PutModel(intent, "paymentModel", paymentWizardModel);

            intent.PutExtras(intent);

            activity.StartActivity(intent);
        }
    }
}
