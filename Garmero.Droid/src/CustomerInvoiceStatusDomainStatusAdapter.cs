/*
 * Maps each invoice status to the icon and colour used to show it, through the base adapter's
 * per-value Bind. Statuses without a case here get null.
 */
using Garmero.Core;

namespace Garmero.Droid
{
    public class CustomerInvoiceStatusDomainStatusAdapter : BaseDomainStatusAdapter<CustomerInvoiceStatusEnum>
    {
        protected override DomainStatusItem Bind(CustomerInvoiceStatusEnum enumValue)
        {
            switch (enumValue)
            {
                // SCHEDULED, AUTHORIZED and CANCELED share this icon and differ only by colour.
                case CustomerInvoiceStatusEnum.SCHEDULED:
                    return DomainStatusItem.Create(Resource.Drawable.ic_outline_invoice_scheduled, Resource.Color.color_status_success);

                case CustomerInvoiceStatusEnum.AUTHORIZED:
                    return DomainStatusItem.Create(Resource.Drawable.ic_outline_invoice_scheduled, Resource.Color.color_background);

                // The only status with the clock icon and the warning colour.
                case CustomerInvoiceStatusEnum.PROCESSING_CANCELLATION:
                    return DomainStatusItem.Create(Resource.Drawable.ic_clock_float, Resource.Color.garmero_warning);

                case CustomerInvoiceStatusEnum.CANCELED:
                    return DomainStatusItem.Create(Resource.Drawable.ic_outline_invoice_scheduled, Resource.Color.default_highlight_light_text_tertiary);

                // ERROR, EFFECTIVE and SYNCHRONIZED share the error icon. ERROR is told apart by
                // its tertiary colour, while the other two use the primary text colour.
                case CustomerInvoiceStatusEnum.ERROR:
                    return DomainStatusItem.Create(Resource.Drawable.ic_outline_invoice_error, Resource.Color.default_highlight_light_text_tertiary);

                case CustomerInvoiceStatusEnum.EFFECTIVE:
                    return DomainStatusItem.Create(Resource.Drawable.ic_outline_invoice_error, Resource.Color.new_color_text_primary);

                case CustomerInvoiceStatusEnum.SYNCHRONIZED:
                    return DomainStatusItem.Create(Resource.Drawable.ic_outline_invoice_error, Resource.Color.new_color_text_primary);

                default:
                    return null;
            }
        }
    }
}
