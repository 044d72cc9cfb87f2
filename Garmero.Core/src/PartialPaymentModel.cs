/*
 * Carries one partial payment's value, date string and description, and formats the date for
 * display through DateFormat.
 */
namespace Garmero.Core
{
    public class PartialPaymentModel
    {
        public decimal Value { get; set; }

        public string PaymentDate { get; set; }

        public string Description { get; set; }

        public string PaymentDateFormatted => DateFormat.GetDateStringFormatted(PaymentDate);
    }
}
