/*
 * Turns an invoice's permission flags and file URLs into the actions offered for it, always in the
 * order cancel, synchronize, download XML, download PDF. Each action is added only when its flag
 * is true or its URL is non-empty, and a fresh list is built on every call.
 */
using System.Collections.Generic;

namespace Garmero.Core
{
    public static class CustomerInvoiceActionsMethods
    {
        public static List<CustomerInvoiceActionsEnum> BuildAllowedActions(this CustomerInvoiceModel invoice)
        {
            List<CustomerInvoiceActionsEnum> allowedActions = new List<CustomerInvoiceActionsEnum>();

            if (invoice.CanBeCanceled)
            {
                allowedActions.Add(CustomerInvoiceActionsEnum.CANCEL);
            }

            if (invoice.CanBeSynchronized)
            {
                allowedActions.Add(CustomerInvoiceActionsEnum.SYNCHRONIZE);
            }

            if (!invoice.XmlUrl.IsNullOrEmpty())
            {
                allowedActions.Add(CustomerInvoiceActionsEnum.DOWNLOAD_XML);
            }

            if (!invoice.PdfUrl.IsNullOrEmpty())
            {
                allowedActions.Add(CustomerInvoiceActionsEnum.DOWNLOAD_PDF);
            }

            return allowedActions;
        }
    }
}
