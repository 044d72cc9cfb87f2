
/*
 * Pairs a dunning type that cannot be used with its reason, and parses the type string into
 * PaymentDunningType on each read.
 */
namespace Garmero.Core
{
    public class PaymentDunningDisabledTypeModel 
    {
        public string Type { get; set; }
        public string Reason { get; set; }
        public PaymentDunningType TypeEnum => EnumUtils.GetEnum<PaymentDunningType>(Type);
    }
}
