
/*
 * Holds a discount value and its type, stored as a string and exposed as TypeEnum through
 * EnumUtils.
 */
namespace Garmero.Core
{
    public class PaymentDiscountModel
    {
        public decimal Value { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// The default is a fixed discount of zero.
        /// </summary>
        public static PaymentDiscountModel CreateDefault()
        {
            return new PaymentDiscountModel
            {
                TypeEnum = TypeEnum.FIXED,
                Value = decimal.Zero
            };
        }

        /// <summary>
        /// The setter stores the enum's name in Type, and the getter parses Type again on every
        /// read rather than caching it.
        /// </summary>
        public TypeEnum TypeEnum
        {
            get
            {
                return EnumUtils.GetEnum<TypeEnum>(Type);
            }
            set
            {
                Type = value.ToString();
            }
        }
    }
}
