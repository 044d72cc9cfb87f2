/*
 * Maps each Pix transaction status to the icon and colour that the status view draws for it.
 */
using System;
using Garmero.Core.Models.Pix.Transactions.Enums;

namespace Garmero.Droid.Views.Pix.Transactions.Adapters
{
    public class PixTransactionStatusAdapter : BaseDomainStatusAdapter<PixTransactionStatus>
    {
        public PixTransactionStatusAdapter(Func<PixTransactionStatus> getStatus) : base(getStatus)
        {
        }

        protected override DomainStatusItem Bind(PixTransactionStatus enumValue)
        {
            switch (enumValue)
            {
                // Both waiting states share the attention colour, DONE uses success and REFUSED
                // uses warning. Every case passes icon 0.
                case PixTransactionStatus.AWAITING_REQUEST:
                    return DomainStatusItem.Create(icon: 0, color: ColorUtils.ATTENTION);
                case PixTransactionStatus.AWAITING_BALANCE:
                    return DomainStatusItem.Create(icon: 0, color: ColorUtils.ATTENTION);
                case PixTransactionStatus.DONE:
                    return DomainStatusItem.Create(icon: 0, color: ColorUtils.SUCCESS);
                case PixTransactionStatus.REFUSED:
                    return DomainStatusItem.Create(icon: 0, color: ColorUtils.WARNING);
                // A status without a case yields null instead of an item.
                default:
                    return null;
            }
        }
    }
}
