/*
 * Fills a spinner with the bank-slip due-date limit options from PaymentCampaignService, shows
 * each one as a count of business days, and finds a value's position by equality.
 */
using Android.Content;
using Garmero.Core.Services;
using System.Collections.Generic;

namespace Garmero.Droid.Views.PaymentCampaign.Detail.Adapters
{
    public class PaymentCampaignBankSlipDueDateLimitDaysSpinnerAdapter
        : BaseGarmeroSpinnerAdapter<int>
    {
        public PaymentCampaignBankSlipDueDateLimitDaysSpinnerAdapter(Context context)
            : base(context, PaymentCampaignService.BankSlipDueDateLimitDaysOptions)
        {
        }

        protected override void Bind(Android.Widget.TextView rowTextView, int days, bool isDropdown)
        {
            // Only exactly 1 takes the singular form; any other value, such as 5, gives "5 dias
            // úteis".
            rowTextView.Text = days == 1 ? "1 dia útil" : $"{days} dias úteis";
        }

        protected override int IndexOf(List<int> data, int obj)
        {
            return data.FindIndex(x => x == obj);
        }
    }
}
