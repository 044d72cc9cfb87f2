/*
 * Describes a payment that can be submitted for dunning, serialized with Newtonsoft.Json, where
 * the payment and customer ids map to the JSON keys "payment" and "customer". The raw status,
 * billing type and due date strings are parsed into enums and a display date each time they are
 * read. It can be filled by deserialization or built from a PaymentModel.
 */
using Newtonsoft.Json;

namespace Garmero.Core
{
    public class PaymentAvailableForDunningModel
    {
        [JsonProperty("payment")]
        public string PaymentId { get; set; }
        public decimal Value { get; set; }
        public string Status { get; set; }
        public string BillingType { get; set; }
        public string DueDate { get; set; }
        [JsonProperty("customer")]
        public string CustomerId { get; set; }
        public string CustomerName { get; set; }
        public System.Collections.Generic.List<PaymentDunningDisabledTypeModel> DisabledDunningTypes { get; set; }

        public BillingTypeEnum BillingTypeEnum => EnumUtils.GetEnum<BillingTypeEnum>(BillingType);
        public StatusEnum StatusEnum => EnumUtils.GetEnum<StatusEnum>(Status);
        public string DueDateFormatted => DateFormat.GetDateStringFormatted(DueDate);

        public PaymentAvailableForDunningModel() {}
        /// <summary>
        /// Copies the matching fields from the payment. The payment's Customer must be non-null
        /// here, since its Id and Name are read.
        /// </summary>
        public PaymentAvailableForDunningModel(PaymentModel paymentModel)
        {
            PaymentId = paymentModel.Id;
            Value = paymentModel.Value;
            BillingType = paymentModel.BillingType;
            DueDate = paymentModel.DueDate;
            CustomerId = paymentModel.Customer.Id;
            CustomerName = paymentModel.Customer.Name;
            Status = paymentModel.Status;
            DisabledDunningTypes = paymentModel.DisabledDunningTypes;
        }
    }
}
