/*
 * Shows an invoice's tax settings in an Android view whose layout comes from the base display
 * class. SetInvoiceAndFill stores the invoice model, applies its edit permission and then writes
 * every tax field. The ISS retention flag is shown as a yes/no word. COFINS, CSLL, INSS, IR and
 * PIS each show a rate and an amount calculated by the model.
 */
using Android.Content;
using Android.Util;
using Garmero.Core;

namespace Garmero.Droid
{
    internal class CustomerInvoiceTaxesView : BaseDataDisplay
    {
        /// <summary>
        /// Holds the model that Fill reads. It stays null until SetInvoiceAndFill assigns it, so
        /// Fill must not run before that.
        /// </summary>
        private CustomerInvoiceModel mCustomerInvoiceModel;

        /// <summary>
        /// Tells the base class which layout to inflate for this view.
        /// </summary>
        protected override int LayoutResource => Resource.Layout.customer_invoice_taxes_layout;
        public CustomerInvoiceTaxesView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// The model is stored before Fill because Fill reads the field. A null argument throws
        /// when CanEdit is read.
        /// </summary>
        internal void SetInvoiceAndFill(CustomerInvoiceModel customerInvoiceModel)
        {
            mCustomerInvoiceModel = customerInvoiceModel;
            SetEditEnabled(customerInvoiceModel.CanEdit);
            Fill();
        }

        private void Fill()
        {
            // ISS has only a retained flag, with no rate or amount.
            Set(Resource.Id.invoice_taxes_iss_retained, (mCustomerInvoiceModel.Taxes.RetainIss ? "Sim" : "Não"));

            // Each tax writes its rate, then the amount from the model's calculation, and then
            // sets the amount's visibility from the rate. With a zero COFINS rate the percentage
            // is still shown but the amount is hidden.
            Set(Resource.Id.invoice_taxes_cofins_percentage, ValueFormat.FormatPercentage(mCustomerInvoiceModel.Taxes.Cofins, 2));
            SetOrHide(Resource.Id.invoice_taxes_cofins_value, ValueFormat.FormatWithCurrencySymbol(mCustomerInvoiceModel.CalculateCofins(), false));
            ChangeVisible(Resource.Id.invoice_taxes_cofins_value, !DecimalUtils.IsZero(mCustomerInvoiceModel.Taxes.Cofins));

            Set(Resource.Id.invoice_taxes_csll_percentage, ValueFormat.FormatPercentage(mCustomerInvoiceModel.Taxes.Csll, 2));
            SetOrHide(Resource.Id.invoice_taxes_csll_value, ValueFormat.FormatWithCurrencySymbol(mCustomerInvoiceModel.CalculateCsll(), false));
            ChangeVisible(Resource.Id.invoice_taxes_csll_value, !DecimalUtils.IsZero(mCustomerInvoiceModel.Taxes.Csll));

            Set(Resource.Id.invoice_taxes_inss_percentage, ValueFormat.FormatPercentage(mCustomerInvoiceModel.Taxes.Inss, 2));
            SetOrHide(Resource.Id.invoice_taxes_inss_value, ValueFormat.FormatWithCurrencySymbol(mCustomerInvoiceModel.CalculateInss(), false));
            ChangeVisible(Resource.Id.invoice_taxes_inss_value, !DecimalUtils.IsZero(mCustomerInvoiceModel.Taxes.Inss));

            Set(Resource.Id.invoice_taxes_ir_percentage, ValueFormat.FormatPercentage(mCustomerInvoiceModel.Taxes.Ir, 2));
            SetOrHide(Resource.Id.invoice_taxes_ir_value, ValueFormat.FormatWithCurrencySymbol(mCustomerInvoiceModel.CalculateIr(), false));
            ChangeVisible(Resource.Id.invoice_taxes_ir_value, !DecimalUtils.IsZero(mCustomerInvoiceModel.Taxes.Ir));

            Set(Resource.Id.invoice_taxes_pis_percentage, ValueFormat.FormatPercentage(mCustomerInvoiceModel.Taxes.Pis, 2));
            SetOrHide(Resource.Id.invoice_taxes_pis_value, ValueFormat.FormatWithCurrencySymbol(mCustomerInvoiceModel.CalculatePis(), false));
            ChangeVisible(Resource.Id.invoice_taxes_pis_value, !DecimalUtils.IsZero(mCustomerInvoiceModel.Taxes.Pis));
        }
    }
}
