/*
 * Shows the read-only details of a customer invoice. SetInvoiceAndFill must be called before
 * anything is displayed, because Init reads the stored model. Init fills the status label and
 * colour, the date with a hint that depends on authorization, the currency values, and the
 * customer name as a link. It also fills the origin link, which routes taps to the payment or
 * installment callback, and the tax, numbering and text fields. The host supplies navigation
 * through the three public actions.
 */
using System;
using Android.Content;
using Android.Text.Util;
using Android.Util;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.TextViews;

namespace Garmero.Droid
{
    public class CustomerInvoiceInformationsView : BaseDataDisplay
    {
        protected override int LayoutResource => Resource.Layout.customer_invoice__informations_view;

        /// <summary>
        /// Gives the colour for each invoice status enum, used with the status label.
        /// </summary>
        private readonly CustomerInvoiceStatusDomainStatusAdapter mInvoiceStatusDomainStatusAdapter;
        private CustomerInvoiceModel mCustomerInvoiceModel;

        /// <summary>
        /// Host-assigned navigation actions. The payment and installment actions are called without
        /// a null check when the origin link is tapped, so they must be set before the origin view
        /// can be shown.
        /// </summary>
        public Action OnPaymentDetailOpenRequired;
        public Action OnInstallmentDetailOpenRequired;
        public Action OnClientDetailOpenRequired;

        public CustomerInvoiceInformationsView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            mInvoiceStatusDomainStatusAdapter = new CustomerInvoiceStatusDomainStatusAdapter();
        }

        /// <summary>
        /// Stores the model, switches edit mode from CanEdit, then fills every view. Calling it
        /// again with another model refills the same views.
        /// </summary>
        internal void SetInvoiceAndFill(CustomerInvoiceModel customerInvoiceModel)
        {
            mCustomerInvoiceModel = customerInvoiceModel;
            SetEditEnabled(customerInvoiceModel.CanEdit);
            Init();
        }

        private void Init()
        {
            // The label key is built from the raw Status value. A status X gives
            // "customer_invoice_status_X", while the colour comes from StatusEnum.
            StatusView.SetStatus($"customer_invoice_status_{mCustomerInvoiceModel.Status}", mInvoiceStatusDomainStatusAdapter.GetColor(mCustomerInvoiceModel.StatusEnum));
            var dateView = GarmeroDisplayText.Find(this, Resource.Id.dateView);
            // The hint names the date as the authorization date for authorized invoices and as the
            // schedule date otherwise. The same EffectiveDateFormatted value fills it in both
            // cases.
            if (CustomerInvoiceStatusMethods.IsAuthorized(mCustomerInvoiceModel.StatusEnum))
            {
                dateView.SetHint(Resource.String.authorization_date);
            }
            else
            {
                dateView.SetHint(Resource.String.schedule_date);
            }
            dateView.SetText(mCustomerInvoiceModel.EffectiveDateFormatted);
            Set(Resource.Id.invoiceValueView, ValueFormat.FormatWithCurrencySymbol(mCustomerInvoiceModel.Value));
            Set(Resource.Id.deductionsValueView, ValueFormat.FormatWithCurrencySymbol(mCustomerInvoiceModel.Deductions));
            var customerNameText = GarmeroDisplayText.Find(this, Resource.Id.customerNameText);
            customerNameText.SetLinkText(mCustomerInvoiceModel.CustomerName, true, OnClientDetailOpenRequired);

            var originPaymentView = GarmeroDisplayText.Find(this, Resource.Id.originPaymentView);
            // Detached origins have nothing to link to, so the whole origin row is hidden.
            if (CustomerInvoiceOriginTypeMethods.IsDetached(mCustomerInvoiceModel.OriginTypeEnum))
            {
                originPaymentView.Hide();
            }
            else
            {
                originPaymentView.Show();
                originPaymentView.SetHint(mCustomerInvoiceModel.IsInstallment() ? Resource.String.installment : Resource.String.payment);
                // The click handler reads the model field when tapped, so a later
                // SetInvoiceAndFill changes where it routes. An origin type that is neither
                // payment nor installment does nothing on tap.
                originPaymentView.SetLinkText(mCustomerInvoiceModel.OriginDescription, false, () =>
                {
                    if (CustomerInvoiceOriginTypeMethods.IsPayment(mCustomerInvoiceModel.OriginTypeEnum))
                    {
                        OnPaymentDetailOpenRequired.Invoke();
                    }
                    else if (CustomerInvoiceOriginTypeMethods.IsInstallment(mCustomerInvoiceModel.OriginTypeEnum))
                    {
                        OnInstallmentDetailOpenRequired.Invoke();
                    }
                });
            }

            Set(Resource.Id.municipalServiceDescriptionText, mCustomerInvoiceModel.MunicipalServiceDescription);
            // The ISS rate from Taxes is formatted as a percentage into the view with id
            // invoiceDateText.
            SetOrHide(Resource.Id.invoiceDateText, ValueFormat.FormatPercentage(mCustomerInvoiceModel.Taxes.Iss));
            SetOrHide(Resource.Id.invoiceNumberText, mCustomerInvoiceModel.Number);
            SetOrHide(Resource.Id.validationCodeText, mCustomerInvoiceModel.ValidationCode);
            SetOrHide(Resource.Id.rpsSeriesText, mCustomerInvoiceModel.RpsSerie);
            SetOrHide(Resource.Id.rpsNumberText, mCustomerInvoiceModel.RpsNumber);
            Set(Resource.Id.serviceDescriptionText, mCustomerInvoiceModel.ServiceDescription);
            SetOrHide(Resource.Id.invoiceObservationText, mCustomerInvoiceModel.Observations);
        }
    }
}
