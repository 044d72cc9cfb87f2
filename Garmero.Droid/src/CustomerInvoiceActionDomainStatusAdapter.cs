/*
 * Maps each invoice action to the icon and colour shown for it by overriding the base adapter's
 * per-value Bind. Every mapped action uses the primary text colour, so only the icon differs.
 */
using Garmero.Core;

namespace Garmero.Droid
{
    public class CustomerInvoiceActionDomainStatusAdapter : BaseDomainStatusAdapter<CustomerInvoiceActionsEnum>
    {
        protected override DomainStatusItem Bind(CustomerInvoiceActionsEnum enumValue)
        {
            switch (enumValue)
            {
                case CustomerInvoiceActionsEnum.CANCEL:
                    return DomainStatusItem.Create(Resource.Drawable.ic_refresh_white, Resource.Color.new_color_text_primary);

                case CustomerInvoiceActionsEnum.SYNCHRONIZE:
                    return DomainStatusItem.Create(Resource.Drawable.ic_synchronize, Resource.Color.new_color_text_primary);

                case CustomerInvoiceActionsEnum.DOWNLOAD_PDF:
                    return DomainStatusItem.Create(Resource.Drawable.ic_download, Resource.Color.new_color_text_primary);

                // Uses the same download icon as DOWNLOAD_PDF, so the two download actions look
                // identical.
                case CustomerInvoiceActionsEnum.DOWNLOAD_XML:
                    return DomainStatusItem.Create(Resource.Drawable.ic_download, Resource.Color.new_color_text_primary);

                // Any action without a case here yields null.
                default:
                    return null;
            }
        }
    }
}
