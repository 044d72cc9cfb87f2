/*
 * A spinner over CycleEnum values whose rows show the translated cycle label. IndexOf uses
 * List.IndexOf, so a cycle is found by enum equality, and a cycle missing from the list gives -1.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Garmero.Core;

namespace Garmero.Droid.Views.PaymentCampaign.Adapters
{
    /// <summary>
    /// Billing frequency options of a recurrent payment link, one translated cycle per row.
    /// </summary>
    public class PaymentCampaignSubscriptionCycleAdapter : BaseGarmeroSpinnerAdapter<CycleEnum>
    {
        public PaymentCampaignSubscriptionCycleAdapter(Context context, List<CycleEnum> cycles) : base(context, cycles ?? new List<CycleEnum>())
        {
        }

        protected override int IndexOf(List<CycleEnum> data, CycleEnum obj)
        {
            return data.IndexOf(obj);
        }

        protected override void Bind(TextView rowTextView, CycleEnum obj, bool isDropdown)
        {
            rowTextView.Text = Locales.Translate(obj);
        }
    }
}
