using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Garmero.Core;

namespace Garmero.Droid.Views.PaymentCampaign.Adapters
{
    /// <summary>
    /// Maximum installment options of a payment link: "1x", or "3x de R$ 10,00" when the value of
    /// each installment is known.
    /// </summary>
    public class PaymentCampaignInstallmentSpinnerAdapter : BaseGarmeroSpinnerAdapter<(int Installment, decimal? InstallmentValue)>
    {
        public PaymentCampaignInstallmentSpinnerAdapter(Context context, List<(int Installment, decimal? InstallmentValue)> options) : base(context, options ?? new List<(int Installment, decimal? InstallmentValue)>())
        {
        }

        protected override void Bind(TextView rowTextView, (int Installment, decimal? InstallmentValue) obj, bool isDropdown)
        {
            rowTextView.Text = obj.InstallmentValue.HasValue
                ? $"{obj.Installment}x de {ValueFormat.FormatWithCurrencySymbol(obj.InstallmentValue.Value)}"
                : $"{obj.Installment}x";
        }
    }
}
