
/*
 * Actions available on a customer record: delete, report request, edit, restore.
 */
namespace Garmero.Core.Models.Customer.Enums
{
    public enum CustomerAction
    {
        DELETE,
        REQUEST_CREDIT_BUREAU_REPORT,
        EDIT,
        RESTORE
    }
}
