/*
 * Shows each due-date day count from PaymentCampaignService.BankSlipDueDateLimitDaysOptions as a
 * plain number in a spinner. The closed spinner row and the dropdown rows get different text
 * styles and margins.
 */
using Android.Content;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using Garmero.Core.Services;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid.Views.PaymentCampaign.Request.Adapters
{
    public class PaymentCampaignBankSlipDueDateLimitDaysSpinnerAdapter : BaseGarmeroSpinnerAdapter<int>
    {
        int mOriginalMarginStart;

        public PaymentCampaignBankSlipDueDateLimitDaysSpinnerAdapter(Context context) : base(context, PaymentCampaignService.BankSlipDueDateLimitDaysOptions)
        {
        }

        protected override void Bind(TextView rowTextView, int days, bool isDropdown)
        {
            rowTextView.Text = days.ToString();
            if (isDropdown)
            {
                rowTextView.SetStyle(Resource.Style.Font_Body_Bold);
                rowTextView.SetMarginRightInPx(mOriginalMarginStart);
            }
            else
            {
                rowTextView.SetStyle(Resource.Style.Font_Caption_Bold);
                // The third item of the closed row's margins is saved before that row's margins
                // are replaced. Dropdown rows reuse it as their right margin, so it stays at its
                // default of zero until a closed row has been bound.
                mOriginalMarginStart = rowTextView.GetMarginsInPx().Item3;
                rowTextView.SetMarginLeftInDp(15);
                rowTextView.SetMarginRightInDp(36);
            }
        }
    }
}
