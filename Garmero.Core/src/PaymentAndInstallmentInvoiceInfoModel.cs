/*
 * The invoice already attached to a payment or installment, with flags for re-invoicing, replacing
 * and cancelling it. OriginTypeEnum parses OriginType on each read; CreateInvoiceModel reads Id
 * and CanBeReplaced.
 */
namespace Garmero.Core
{
    public class PaymentAndInstallmentInvoiceInfoModel
    {
        public string Id { get; set; }

        public string Status { get; set; }

        public decimal Value { get; set; }

        public bool CanBeReinvoiced { get; set; }

        public bool CanBeReplaced { get; set; }

        public string Number { get; set; }

        public string OriginType { get; set;}

        public bool CanBeCanceled { get; set; }

        public CustomerInvoiceOriginTypeEnum OriginTypeEnum
        {
            get
            {
                return EnumUtils.GetEnum<CustomerInvoiceOriginTypeEnum>(OriginType);
            }
        }
    }
}
