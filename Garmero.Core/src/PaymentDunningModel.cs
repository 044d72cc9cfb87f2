
/*
 * Holds one debt-recovery request, linked back to its charge through Payment and carrying lists of
 * partial payments, history entries and documents. Amounts are decimals, while status, type and
 * request date stay raw strings. The computed properties convert those strings on each read, so
 * any change to how they are stored must still parse through EnumUtils and DateFormat.
 */
namespace Garmero.Core
{
    /// <summary>
    /// Debt-recovery request with its fees, partial payments, history and documents.
    /// </summary>
    public class PaymentDunningModel
    {
        public string Id { get; set; }
        public string DunningNumber { get; set; }
        public string Type { get; set; }
        public string RequestDate { get; set; }
        public bool CanBeCancelled { get; set; }
        public decimal CancellationFeeValue { get; set; }
        public decimal CancellationFeePercentage { get; set; }
        public string Description { get; set; }
        public string DenialReason { get; set; }
        public decimal Value { get; set; }
        public decimal NetValue { get; set; }
        public decimal FeeValue { get; set; }
        public decimal ReceivedInCashFeeValue { get; set; }
        public PaymentModel Payment { get; set; }
        /// <summary>
        /// The three lists have no initializer, so on a new instance they are null until assigned.
        /// </summary>
        public System.Collections.Generic.List<PartialPaymentModel> PartialPayments { get; set; }
        public System.Collections.Generic.List<PaymentDunningHistoryModel> History { get; set; }
        public System.Collections.Generic.List<PaymentDunningDocumentModel> Documents { get; set; }
        public string Status { get; set; }

        /// <summary>
        /// The status and type enums are parsed on every read from the raw strings.
        /// </summary>
        public PaymentDunningStatusEnum StatusEnum => EnumUtils.GetEnum<PaymentDunningStatusEnum>(Status);
        public PaymentDunningType TypeEnum => EnumUtils.GetEnum<PaymentDunningType>(Type);
        /// <summary>
        /// Formatted on every read, so it follows any later change to RequestDate at once.
        /// </summary>
        public string RequestDateFormatted => DateFormat.GetDateStringFormatted(RequestDate);
    }
}
