/*
 * Holds an interest value; CreateDefault returns an instance whose value is zero.
 */
namespace Garmero.Core
{
    public class PaymentInterestModel
    {
        public decimal Value { get; set; }

        public static PaymentInterestModel CreateDefault()
        {
            return new PaymentInterestModel
            {
                Value = decimal.Zero
            };
        }
    }
}
