/*
 * Fills a read-only payment detail panel from a PaymentModel. A caller passes the model to
 * SetPaymentAndFill, which stores it, applies its edit flag and runs Init. Init writes the top
 * fields itself, then calls private helpers that each read the stored model and show, fill or hide
 * their own group of views. Link rows raise the public Action fields when tapped, so a host
 * assigns those. Any exception while filling is caught in Init and reported together with the
 * serialized model.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Services;
using Garmero.Droid.Components.CustomViews;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class PaymentInformationView : BaseDataDisplay
    {
        /// <summary>
        /// Set only by SetPaymentAndFill; Init and every helper read it without a null check, so
        /// none of them may run before that call.
        /// </summary>
        private PaymentModel mPaymentModel;
        /// <summary>
        /// The customer and dunning links wrap these fields in lambdas, so they are read at click
        /// time, while the invoice and anticipation links receive the delegate value held when Init
        /// runs.
        /// </summary>
        public Action OnCustomerNameClicked;
        public Action OnSubscriptionDescriptionClicked;
        public Action OnPaymentDunningClicked;
        public Action OnInvoiceClicked;
        public Action OnAnticipationClicked;

        public PaymentInformationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected override int LayoutResource => Resource.Layout.component_payment_information;

        /// <summary>
        /// Can be called again with a new model; most conditional rows are set visible or hidden in
        /// both branches, so a row hidden for one payment can reappear for the next.
        /// </summary>
        internal void SetPaymentAndFill(PaymentModel paymentModel)
        {
            mPaymentModel = paymentModel;
            SetEditEnabled(mPaymentModel.CanEdit);
            Init();
        }

        private void Init()
        {
            try
            {
                // The status key is "payment_" plus the status; the second argument joins the
                // object name and status with a dot, e.g. object "payment" and status "PENDING"
                // give "payment.PENDING".
                FindViewById<StatusView>(Resource.Id.payment_main_status).SetStatus("payment_" + mPaymentModel.Status,
                    $"{mPaymentModel.@object}.{mPaymentModel.Status}");

                var paymentDunningTextView = GarmeroDisplayText.Find(this, Resource.Id.payment_main_dunning_number);
                // The row is a link only when a dunning id exists, but its text is DunningNumber,
                // not the id.
                if (mPaymentModel.PaymentDunningInfo.PaymentDunningId != null)
                {
                    ViewVisibilityUtils.SetVisible(paymentDunningTextView, true);
                    paymentDunningTextView.SetLinkText(mPaymentModel.PaymentDunningInfo.DunningNumber, true, () => OnPaymentDunningClicked());
                }
                else
                {
                    ViewVisibilityUtils.SetVisible(paymentDunningTextView, false);
                }

                SetOrHide(Resource.Id.payment_main_invoice_number, mPaymentModel.InvoiceNumber);

                GarmeroDisplayText.Find(this, Resource.Id.payment_main_customer)
                    .SetLinkText(mPaymentModel.Customer.Name, true, () => OnCustomerNameClicked());

                // Every money value in this file goes through FormatWithCurrencySymbol with the
                // same false argument.
                SetOrHide(Resource.Id.payment_main_value, ValueFormat.FormatWithCurrencySymbol(mPaymentModel.Value, false));

                var paymentMainGrossValue = GarmeroDisplayText.Find(this, Resource.Id.payment_main_gross_value);
                // Visibility here is driven by the GrossValueEnabled flag, not by whether
                // GrossValue is set.
                if (mPaymentModel.GrossValueEnabled)
                {
                    ViewVisibilityUtils.SetVisible(paymentMainGrossValue, true);
                    paymentMainGrossValue.SetTextOrHide(ValueFormat.FormatWithCurrencySymbol(mPaymentModel.GrossValue, false));
                }
                else
                {
                    ViewVisibilityUtils.SetVisible(paymentMainGrossValue, false);
                }

                SetOrHide(Resource.Id.payment_main_due_date, DateFormat.GetDateStringFormatted(mPaymentModel.DueDate));
                SetOrHide(Resource.Id.fragment_payment_created_date, DateFormat.GetDateStringFormatted(mPaymentModel.DateCreated));

                var paymentMainAnticipationStatus = GarmeroDisplayText.Find(this, Resource.Id.payment_main_anticipation_status);
                // Needs both the financial module and anticipation info; the status is translated
                // with the "receivable_anticipation_" prefix.
                if (SharedModules.HasFinancial() && ObjectUtils.IsNotNull(mPaymentModel.AnticipationInfo))
                {
                    ViewVisibilityUtils.SetVisible(paymentMainAnticipationStatus, true);
                    paymentMainAnticipationStatus.SetLinkText(mPaymentModel.AnticipationInfo.Status.Translate("receivable_anticipation_"), true, OnAnticipationClicked);
                }
                else
                {
                    ViewVisibilityUtils.SetVisible(paymentMainAnticipationStatus, false);
                }

                // Helpers run in this order; if one throws, the catch below skips the remaining
                // ones, including the description.
                SetInvoiceFields();
                SetCreditDatesInfo();
                SetInvoiceVisualizationInfo();
                SetBillingTypeCheckBoxesInfo();
                SetSubscriptionDataIfNecessary();
                SetPostalServiceFields();
                // A null or empty description is replaced by a resource message, so this row
                // always gets text.
                SetOrHide(Resource.Id.fragment_payment_description, string.IsNullOrEmpty(mPaymentModel.Description) ? AndroidString.Get(Resource.String.payment_show_message_no_description) : mPaymentModel.Description);
            }
            catch (Exception exception)
            {
                // The error is reported, not rethrown; views not reached before the failure keep
                // whatever they showed before.
                Core.Managers.MobileAlertManager.Alert(exception, nameof(PaymentInformationView),
                    Core.Managers.MobileAlertManager.ValidateParameters(mPaymentModel, JsonUtils.TrySerializeObject(mPaymentModel)));
            }
        }

        private void SetInvoiceFields()
        {
            var invoiceFiscalValue = GarmeroDisplayText.Find(this, Resource.Id.invoice_fiscal_value);
            var invoiceFiscalStatus = GarmeroDisplayText.Find(this, Resource.Id.invoice_fiscal_status);
            // Fiscal value and status share one condition, so they are always shown or hidden
            // together; the status is translated via the "customer_invoice_status_" prefix.
            if (InvoiceService.CanShowFiscalInfo() && mPaymentModel.InvoiceInfo.IsNotNull())
            {
                ViewVisibilityUtils.SetVisible(invoiceFiscalValue, true);
                ViewVisibilityUtils.SetVisible(invoiceFiscalStatus, true);
                invoiceFiscalValue.SetText(ValueFormat.FormatWithCurrencySymbol(mPaymentModel.InvoiceInfo.Value, false));
                invoiceFiscalStatus.SetLinkText(("customer_invoice_status_" + mPaymentModel.InvoiceInfo.Status).Translate(), true, OnInvoiceClicked);
            }
            else
            {
                ViewVisibilityUtils.SetVisible(invoiceFiscalValue, false);
                ViewVisibilityUtils.SetVisible(invoiceFiscalStatus, false);
            }
        }

        private void SetPostalServiceFields()
        {
            var paymentPostalServiceArea = FindViewById<LinearLayout>(Resource.Id.fragment_payment_postal_service_area);
            // Payments received in cash or billed by card hide the whole postal area, and nothing
            // inside it is updated then.
            if (mPaymentModel.StatusEnum.IsReceivedInCash() || mPaymentModel.BillingTypeEnum.IsCard())
            {
                ViewVisibilityUtils.SetVisible(paymentPostalServiceArea, false);
                return;
            }

            ViewVisibilityUtils.SetVisible(paymentPostalServiceArea, true);

            var paymentPostalServiceStatusText = GarmeroDisplayText.Find(this, Resource.Id.fragment_payment_postal_service_status);
            // With no status description, a fixed literal text is shown instead.
            if (mPaymentModel.PostalServiceStatusDescription.IsNotNull())
            {
                paymentPostalServiceStatusText.SetTextOrHide(mPaymentModel.PostalServiceStatusDescription);
            }
            else
            {
                paymentPostalServiceStatusText.SetTextOrHide("Envio não agendado");
            }

            // Only when both the postal status and the estimated delivery date are non-null does
            // the row show that date instead of the text set above; otherwise that text stays.
            if (mPaymentModel.PostalServiceStatus.IsNotNull())
            {
                if (mPaymentModel.PostalServiceEstimateDeliveryDate.IsNotNull())
                {
                    ViewVisibilityUtils.SetVisible(paymentPostalServiceStatusText, true);
                    paymentPostalServiceStatusText.SetTextOrHide(mPaymentModel.PostalServiceEstimateDeliveryDate);
                }
            }

            // Only the first option built by the helper is shown; an empty list leaves the service
            // type row as it was.
            var postalServiceOptions = PaymentHelper.BuildPostalServiceOptionsSpinner(mPaymentModel);
            if (!CollectionUtils.IsEmpty(postalServiceOptions))
            {
                SetOrHide(Resource.Id.fragment_payment_postal_service_service_type, postalServiceOptions[0]);
            }
        }

        private void SetSubscriptionDataIfNecessary()
        {
            var subscriptionDescriptionTextView = GarmeroDisplayText.Find(this, Resource.Id.payment_main_subscription_description);
            // Visibility depends on Subscription, while the link text comes from
            // SubscriptionDescription.
            if (mPaymentModel.Subscription == null)
            {
                ViewVisibilityUtils.SetVisible(subscriptionDescriptionTextView, false);
                return;
            }
            ViewVisibilityUtils.SetVisible(subscriptionDescriptionTextView, true);
            subscriptionDescriptionTextView.SetLinkText(mPaymentModel.SubscriptionDescription, true, () =>
            {
                OnSubscriptionDescriptionClicked?.Invoke();
            });
        }

        private void SetBillingTypeCheckBoxesInfo()
        {
            var boleto = FindViewById<CheckBoxIcon>(Resource.Id.checkbox_boleto);
            var creditCard = FindViewById<CheckBoxIcon>(Resource.Id.checkbox_credit_card);
            var pix = FindViewById<CheckBoxIcon>(Resource.Id.checkbox_pix);

            // Only boleto and credit card get a checked state from the billing type; the pix box
            // is never checked here.
            boleto.Checked = mPaymentModel.BillingTypeEnum.IsBoleto();
            creditCard.Checked = mPaymentModel.BillingTypeEnum.IsCreditCard();

            // All three boxes are made display-only, so a tap cannot change them.
            boleto.SetOnlyForDisplay();
            creditCard.SetOnlyForDisplay();
            pix.SetOnlyForDisplay();

            // Only PIX and PIX_CREDIT_CARD show the pix box, labeled with that type translated;
            // every other type hides it.
            switch (mPaymentModel.BillingTypeEnum)
            {
                case Core.BillingTypeEnum.PIX:
                    ViewVisibilityUtils.SetVisible(pix, true);
                    pix.SetText(Core.BillingTypeEnum.PIX.Translate());
                    return;
                case Core.BillingTypeEnum.PIX_CREDIT_CARD:
                    ViewVisibilityUtils.SetVisible(pix, true);
                    pix.SetText(Core.BillingTypeEnum.PIX_CREDIT_CARD.Translate());
                    return;
                default:
                    ViewVisibilityUtils.SetVisible(pix, false);
                    return;
            }
        }

        private void SetInvoiceVisualizationInfo()
        {
            var viewInvoiceDate = GarmeroDisplayText.Find(this, Resource.Id.fragment_payment_view_invoice_date);
            // Shown when either flag is set; the boleto line comes first and a newline is added
            // only when both lines are present.
            if (mPaymentModel.InvoiceViewed || mPaymentModel.BoletoViewed)
            {
                ViewVisibilityUtils.SetVisible(viewInvoiceDate, true);
                var dateViewedText = string.Empty;
                if (mPaymentModel.BoletoViewed)
                {
                    // Dates use the "dd/MM/yyyy - HH:mm" pattern, so day and time appear together
                    // in the row.
                    dateViewedText = AndroidString.Get(Resource.String.payment_boleto_viewed_clickable,
                        DateFormat.GetDateStringFormatted(mPaymentModel.PaymentViewingInfo.BoletoViewedDate, "dd/MM/yyyy - HH:mm"));
                }

                if (mPaymentModel.InvoiceViewed)
                {
                    if (mPaymentModel.BoletoViewed) dateViewedText += "\n";

                    dateViewedText += AndroidString.Get(Resource.String.payment_invoice_url_viewed_clickable,
                        DateFormat.GetDateStringFormatted(mPaymentModel.PaymentViewingInfo.InvoiceViewedDate, "dd/MM/yyyy - HH:mm"));
                }

                viewInvoiceDate.SetTextOrHide(dateViewedText);
            }
            else
            {
                ViewVisibilityUtils.SetVisible(viewInvoiceDate, false);
            }
        }

        private void SetCreditDatesInfo()
        {
            var confirmedDateArea = GarmeroDisplayText.Find(this, Resource.Id.fragment_payment_confirmed_date);
            var estimatedCreditDateArea = GarmeroDisplayText.Find(this, Resource.Id.fragment_payment_estimated_credit_date);

            // Both rows and the confirmed row's parent start hidden; SetCreditDateInfo re-shows
            // only what the chosen branch below fills, so at most one branch decides the result.
            ViewVisibilityUtils.SetParentVisible(confirmedDateArea, false);
            ViewVisibilityUtils.SetVisible(confirmedDateArea, false);
            ViewVisibilityUtils.SetVisible(estimatedCreditDateArea, false);

            // A credit date takes precedence over every other date case below.
            if (mPaymentModel.CreditDate != null)
            {
                // Equal payment and credit dates with a non-pending item give a single row labeled
                // as credited date; the dates are strings, so the same day written in two formats
                // counts as different.
                if (mPaymentModel.PaymentDate == mPaymentModel.CreditDate && mPaymentModel.ReceivingItemStatusEnum != PaymentReceivingItemStatus.PENDING)
                {
                    SetCreditDateInfo(confirmedDateArea, Resource.String.payment_label_creditedDate, mPaymentModel.CreditDate);
                    return;
                }

                // Otherwise the payment date fills the first row, and the credit date appears as
                // an estimate unless the item is pending.
                SetCreditDateInfo(confirmedDateArea, Resource.String.payment_label_paymentDate, mPaymentModel.PaymentDate);
                if (mPaymentModel.ReceivingItemStatusEnum != PaymentReceivingItemStatus.PENDING)
                {
                    SetCreditDateInfo(estimatedCreditDateArea, Resource.String.payment_label_estimatedCreditDate, mPaymentModel.CreditDate);
                }

                return;
            }

            // With no credit date, the confirmed date gets its own row only if it exists and
            // differs from the payment date, and the payment date is shown as a debit date.
            if (mPaymentModel.PaymentDate != null)
            {
                if (mPaymentModel.ConfirmedDate != null && mPaymentModel.ConfirmedDate != mPaymentModel.PaymentDate)
                {
                    SetCreditDateInfo(confirmedDateArea, Resource.String.payment_label_paymentDate, mPaymentModel.ConfirmedDate);
                }

                SetCreditDateInfo(estimatedCreditDateArea, Resource.String.payment_label_debitDate, mPaymentModel.PaymentDate);
                return;
            }

            // Neither credit nor payment date: the confirmed date is shown as the payment date,
            // plus the estimated credit date unless the item is pending.
            if (mPaymentModel.ConfirmedDate != null)
            {
                SetCreditDateInfo(confirmedDateArea, Resource.String.payment_label_paymentDate, mPaymentModel.ConfirmedDate);
                if (mPaymentModel.ReceivingItemStatusEnum != PaymentReceivingItemStatus.PENDING)
                {
                    SetCreditDateInfo(estimatedCreditDateArea, Resource.String.payment_label_estimatedCreditDate, mPaymentModel.EstimatedCreditDate);
                }
            }
        }

        /// <summary>
        /// Shows the row, puts the label resource into the hint and the formatted date into the
        /// text.
        /// </summary>
        private void SetCreditDateInfo(GarmeroDisplayText garmeroDisplayText, int textResId, string date)
        {
            // The parent must be re-shown because SetCreditDatesInfo hides the confirmed row's
            // parent before choosing a branch.
            ViewVisibilityUtils.SetParentVisible(garmeroDisplayText, true);
            ViewVisibilityUtils.SetVisible(garmeroDisplayText, true);
            garmeroDisplayText.SetHint(AndroidString.Get(textResId));
            garmeroDisplayText.SetTextOrHide(DateFormat.GetDateStringFormatted(date));
        }
    }
}
