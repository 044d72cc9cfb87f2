/*
 * Maps each payment dunning status to the icon and color shown for it. The waiting states
 * (pending, awaiting start, in analysis and the three awaiting risk, authorization or credit
 * analysis states) share a clock in the attention color. FAILED gets an exclamation in the warning
 * color, QUEUED a check in the success color and CANCELLED a times icon in a black tone. The list
 * adapter uses the parameterless constructor and passes each row's status to GetDrawableWithColor.
 */
using Garmero.Core;
using Garmero.Droid.Utils;

namespace Garmero.Droid
{
    public class PaymentDunningDomainStatusAdapter : BaseDomainStatusAdapter<Garmero.Core.PaymentDunningStatusEnum>
    {
        /// <summary>
        /// Passes the status getter on to the base class.
        /// </summary>
        public PaymentDunningDomainStatusAdapter(System.Func<PaymentDunningStatusEnum> getStatus) : base(getStatus)
        {
        }

        /// <summary>
        /// Used where the status is supplied per call instead of through a getter, as
        /// PaymentDunningListAdapter does.
        /// </summary>
        public PaymentDunningDomainStatusAdapter()
        {
        }

        protected override DomainStatusItem Bind(PaymentDunningStatusEnum enumValue)
        {
            switch (enumValue)
            {
                case PaymentDunningStatusEnum.PENDING:
                    {
                        return DomainStatusItem.Create(Resource.Drawable.ic_clock, ColorUtils.ATTENTION);
                    }
                case PaymentDunningStatusEnum.AWAITING_START:
                    {
                        return DomainStatusItem.Create(Resource.Drawable.ic_clock, ColorUtils.ATTENTION);
                    }
                case PaymentDunningStatusEnum.FAILED:
                    {
                        return DomainStatusItem.Create(Resource.Drawable.ic_exclamation, ColorUtils.WARNING);
                    }
                case PaymentDunningStatusEnum.IN_ANALYSIS:
                    {
                        return DomainStatusItem.Create(Resource.Drawable.ic_clock, ColorUtils.ATTENTION);
                    }
                case PaymentDunningStatusEnum.AWAITING_RISK_ANALYSIS:
                    {
                        return DomainStatusItem.Create(Resource.Drawable.ic_clock, ColorUtils.ATTENTION);
                    }
                case PaymentDunningStatusEnum.AWAITING_AUTHORIZATION:
                    {
                        return DomainStatusItem.Create(Resource.Drawable.ic_clock, ColorUtils.ATTENTION);
                    }
                case PaymentDunningStatusEnum.AWAITING_CREDIT_ANALYSIS_RETURN:
                    {
                        return DomainStatusItem.Create(Resource.Drawable.ic_clock, ColorUtils.ATTENTION);
                    }
                case PaymentDunningStatusEnum.QUEUED:
                    {
                        return DomainStatusItem.Create(Garmero.Droid.Resource.Drawable.ic_check, ColorUtils.SUCCESS);
                    }
                case PaymentDunningStatusEnum.CANCELLED:
                    {
                        return DomainStatusItem.Create(Garmero.Droid.Resource.Drawable.ic_times, ColorUtils.BLACK_54);
                    }
                default:
                    // Any status not listed above yields null rather than a fallback icon, so
                    // callers must handle a missing item.
                    return null;
            }
        }
    }
}
