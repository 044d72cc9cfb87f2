/*
 * Holds the string keys used to filter invoice lists. The fields are static but not readonly, so
 * any code can reassign them for every user.
 */
namespace Garmero.Core
{
    public static class CustomerInvoiceFilterKeys
    {
        public static string DATE_FILTER = "filterDate";
        public static string EFFECTIVE_DATE_GE = "effectiveDate[ge]";
        public static string EFFECTIVE_DATE_LE = "effectiveDate[le]";
        public static string STATUS = "status";
        public static string NAME_OR_FISCAL_NUMBER_SEARCH = "customerNameOrInvoiceNumberFilterText";
    }
}
