/*
 * Turns a dunning document status into a display item for the shared status adapter base. Callers
 * either hand the base a function that reads the status, or build the adapter without one. Each of
 * the three known statuses gets its own color, and none gets an icon.
 */
using Garmero.Core;
using Garmero.Droid.Utils;

namespace Garmero.Droid
{
    /// <summary>
    /// Maps document status to a color only; 0 stands for no icon resource.
    /// </summary>
    public class PaymentDunningDocumentDomainStatusAdapter : BaseDomainStatusAdapter<Garmero.Core.PaymentDunningDocumentStatus>
    {
        public PaymentDunningDocumentDomainStatusAdapter(System.Func<PaymentDunningDocumentStatus> getStatus) : base(getStatus)
        {
        }

        public PaymentDunningDocumentDomainStatusAdapter()
        {
        }

        /// <summary>
        /// The base class decides when this hook runs. A new enum member falls to the default
        /// branch until a case for it is added here.
        /// </summary>
        protected override DomainStatusItem Bind(PaymentDunningDocumentStatus enumValue)
        {
            switch (enumValue)
            {
                case PaymentDunningDocumentStatus.PENDING:
                    return DomainStatusItem.Create(0, ColorUtils.ATTENTION);
                case PaymentDunningDocumentStatus.APPROVED:
                    return DomainStatusItem.Create(0, ColorUtils.SUCCESS);
                case PaymentDunningDocumentStatus.DENIED:
                    return DomainStatusItem.Create(0, ColorUtils.WARNING);
                // Unmapped values return null.
                default:
                    return null;
            }
        }
    }
}
