/*
 * Maps each payment link status to a DomainStatusItem made of a drawable and a colour, through the
 * base class's Bind hook. One constructor hands a status getter to the base class, and the other
 * passes none.
 */
using Garmero.Core.Models.PaymentCampaign.Enums;
using Garmero.Droid.Utils;

namespace Garmero.Droid.Views.PaymentCampaign.Adapters
{
    /// <summary>
    /// Maps each payment link status to the icon and color shown in the list and on the detail
    /// screen.
    /// </summary>
    public class PaymentCampaignStatusAdapter : BaseDomainStatusAdapter<PaymentCampaignStatus>
    {
        public PaymentCampaignStatusAdapter(System.Func<PaymentCampaignStatus> getStatus) : base(getStatus)
        {
        }

        public PaymentCampaignStatusAdapter()
        {
        }

        protected override DomainStatusItem Bind(PaymentCampaignStatus enumValue)
        {
            switch (enumValue)
            {
                case PaymentCampaignStatus.ACTIVE:
                    return DomainStatusItem.Create(Resource.Drawable.ic_check, ColorUtils.SUCCESS);
                case PaymentCampaignStatus.INACTIVE:
                    return DomainStatusItem.Create(Resource.Drawable.ic_disable, ColorUtils.BLACK_54);
                case PaymentCampaignStatus.REMOVED:
                    return DomainStatusItem.Create(Resource.Drawable.ic_times, ColorUtils.WARNING);
                // Any other status yields null, so no item is produced for it.
                default:
                    return null;
            }
        }
    }
}
