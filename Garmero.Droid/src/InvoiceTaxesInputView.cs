/*
 * Edits the retained COFINS, CSLL, INSS, IR and PIS rates and shows each one's amount, worked out
 * from the current model and invoice value. SetInvoiceTaxes loads a model and fills the five
 * inputs with mFilling set, so loading raises no change. Each user edit runs OnTextChanged, which
 * builds a fresh model from all five inputs, refreshes the amounts and passes that model to
 * OnValueChange. SetInvoiceValue changes only the base for the amounts.
 */
using System;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Widget;
using Garmero.Core;

namespace Garmero.Droid
{
    /// <summary>
    /// Inputs for the retained federal taxes of an invoice (COFINS, CSLL, INSS, IR and PIS), as
    /// percentages of the invoice value, each with the resulting amount beside it. Every edit hands
    /// a new taxes model to OnValueChange; ISS is not edited here and is copied from the model
    /// given to SetInvoiceTaxes.
    /// </summary>
    public class InvoiceTaxesInputView : FrameLayout
    {
        private readonly EditText mCofinsText;
        private readonly EditText mCsllText;
        private readonly EditText mInssText;
        private readonly EditText mIrText;
        private readonly EditText mPisText;
        private readonly TextView mCofinsValueText;
        private readonly TextView mCsllValueText;
        private readonly TextView mInssValueText;
        private readonly TextView mIrValueText;
        private readonly TextView mPisValueText;

        /// <summary>
        /// Never null, because SetInvoiceTaxes puts an empty model in place of a null one; it is
        /// replaced on every edit, never changed in place.
        /// </summary>
        private CustomerInvoiceTaxesModel mTaxesModel = new CustomerInvoiceTaxesModel();
        /// <summary>
        /// Zero until SetInvoiceTaxes or SetInvoiceValue sets it; every amount is computed against
        /// it.
        /// </summary>
        private decimal mInvoiceValue;
        private bool mFilling;

        public Action<CustomerInvoiceTaxesModel> OnValueChange { get; set; }

        public InvoiceTaxesInputView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var view = Inflate(context, Resource.Layout.component_invoice_taxes_input_view, this);

            mCofinsText = view.FindViewById<EditText>(Resource.Id.invoice_taxes_input_cofins);
            mCsllText = view.FindViewById<EditText>(Resource.Id.invoice_taxes_input_csll);
            mInssText = view.FindViewById<EditText>(Resource.Id.invoice_taxes_input_inss);
            mIrText = view.FindViewById<EditText>(Resource.Id.invoice_taxes_input_ir);
            mPisText = view.FindViewById<EditText>(Resource.Id.invoice_taxes_input_pis);
            mCofinsValueText = view.FindViewById<TextView>(Resource.Id.invoice_taxes_input_cofins_value);
            mCsllValueText = view.FindViewById<TextView>(Resource.Id.invoice_taxes_input_csll_value);
            mInssValueText = view.FindViewById<TextView>(Resource.Id.invoice_taxes_input_inss_value);
            mIrValueText = view.FindViewById<TextView>(Resource.Id.invoice_taxes_input_ir_value);
            mPisValueText = view.FindViewById<TextView>(Resource.Id.invoice_taxes_input_pis_value);

            // One handler serves all five inputs, because any edit rebuilds the whole model from
            // every field.
            foreach (var editText in new[] { mCofinsText, mCsllText, mInssText, mIrText, mPisText })
            {
                editText.TextChanged += OnTextChanged;
            }

            // Fills the amount fields for the empty model and a zero invoice value before any data
            // is loaded.
            UpdateValues();
        }

        public void SetInvoiceTaxes(CustomerInvoiceTaxesModel taxesModel, decimal invoiceValue)
        {
            mTaxesModel = taxesModel ?? new CustomerInvoiceTaxesModel();
            mInvoiceValue = invoiceValue;

            // Without this guard, each of the five writes below would rebuild the model and call
            // OnValueChange while the other fields still hold stale text.
            mFilling = true;
            mCofinsText.Text = mTaxesModel.Cofins.FormatPercentage(2);
            mCsllText.Text = mTaxesModel.Csll.FormatPercentage(2);
            mInssText.Text = mTaxesModel.Inss.FormatPercentage(2);
            mIrText.Text = mTaxesModel.Ir.FormatPercentage(2);
            mPisText.Text = mTaxesModel.Pis.FormatPercentage(2);
            mFilling = false;

            // The amounts are refreshed once, after all five rates are in place.
            UpdateValues();
        }

        /// <summary>
        /// Only the amounts beside the inputs change; the percentages stay.
        /// </summary>
        public void SetInvoiceValue(decimal invoiceValue)
        {
            mInvoiceValue = invoiceValue;
            UpdateValues();
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Skips the writes that SetInvoiceTaxes makes.
            if (mFilling) return;

            var editText = (EditText)sender;
            // The mask is applied before any field is read, so the rates are parsed from the
            // masked text.
            editText.ApplyPercentageMask(OnTextChanged);

            // A new instance each time, so a model loaded by SetInvoiceTaxes or handed out earlier
            // is not changed by later edits; RetainIss and Iss have no inputs here and are carried
            // over from the previous model.
            mTaxesModel = new CustomerInvoiceTaxesModel
            {
                RetainIss = mTaxesModel.RetainIss,
                Iss = mTaxesModel.Iss,
                Cofins = mCofinsText.Text.ToDecimal(),
                Csll = mCsllText.Text.ToDecimal(),
                Inss = mInssText.Text.ToDecimal(),
                Ir = mIrText.Text.ToDecimal(),
                Pis = mPisText.Text.ToDecimal()
            };

            UpdateValues();
            // Listeners get the model only after the amounts on screen already match it.
            OnValueChange?.Invoke(mTaxesModel);
        }

        /// <summary>
        /// All five amounts are recomputed on every call, whichever rate or value changed.
        /// </summary>
        private void UpdateValues()
        {
            mCofinsValueText.Text = mTaxesModel.CalculateCofins(mInvoiceValue).FormatWithCurrencySymbol();
            mCsllValueText.Text = mTaxesModel.CalculateCsll(mInvoiceValue).FormatWithCurrencySymbol();
            mInssValueText.Text = mTaxesModel.CalculateInss(mInvoiceValue).FormatWithCurrencySymbol();
            mIrValueText.Text = mTaxesModel.CalculateIr(mInvoiceValue).FormatWithCurrencySymbol();
            mPisValueText.Text = mTaxesModel.CalculatePis(mInvoiceValue).FormatWithCurrencySymbol();
        }
    }
}
