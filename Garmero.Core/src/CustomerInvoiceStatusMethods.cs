/*
 * Adds an IsAuthorized extension that is true only for the AUTHORIZED status value.
 */
namespace Garmero.Core
{
    public static class CustomerInvoiceStatusMethods
    {
        public static bool IsAuthorized(this CustomerInvoiceStatusEnum status)
        {
            return status == CustomerInvoiceStatusEnum.AUTHORIZED;
        }
    }
}
