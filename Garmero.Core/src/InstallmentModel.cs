/*
 * Describes an installment plan with its customer, amounts, permission flags and invoice links,
 * and derives customer details and typed enums from raw fields. Customer is preferred over
 * CustomerAccount when both exist, and every customer-derived property goes through that choice.
 */
namespace Garmero.Core
{
    public class InstallmentModel
    {
        public string Id { get; set; }
        public CustomerModel CustomerAccount { get; set; }
        public CustomerModel Customer { get; set; }
        public decimal Value { get; set; }
        public decimal NetValue { get; set; }
        public string Status { get; set; }
        public decimal PaymentValue { get; set; }
        public decimal RemainingValue { get; set; }
        public int RemainingPaymentsCount { get; set; }
        public int InstallmentCount { get; set; }
        public string BillingType { get; set; }
        public string PaymentDate { get; set; }
        public string Description { get; set; }
        public int ExpirationDay { get; set; }
        public bool PostalService { get; set; }
        public bool CanDelete { get; set; }
        public bool CanEdit { get; set; }
        public bool CanAnticipate { get; set; }
        public string ReceivableAnticipationDisabledReason { get; set; }
        public string InvoiceUrl { get; set; }
        public string TransactionReceiptUrl { get; set; }
        public bool ShowCreditCardRefundButtonForProvider { get; set; }
        public string RefundDisabledReason { get; set; }
        public bool CanBeInvoiced { get; set; }
        public bool HasPaymentsWithPendingInvoices { get; set; }
        public PaymentAndInstallmentInvoiceInfoModel InvoiceInfo { get; set; }
        public AnticipationInfoModel AnticipationInfo { get; set; }
        
        public string CustomerId => GetCustomerModel()?.Id;
        
        public string CustomerName => GetCustomerModel()?.Name;
        
        /// <summary>
        /// A missing customer counts as having no overdue payments.
        /// </summary>
        public bool HasOverduePayments => GetCustomerModel()?.HasOverduePayments ?? false;

        public CustomerModel GetCustomerModel()
        {
            // Falls back to CustomerAccount only when Customer is null. When both are null, the
            // properties above give null or false.
            return Customer ?? CustomerAccount;
        }

        public BillingTypeEnum BillingTypeEnum
        {
            get => EnumUtils.GetEnum<BillingTypeEnum>(BillingType);
            // Setting NONE clears BillingType to null instead of storing the text NONE; any other
            // value stores its enum name.
            set => BillingType = value != BillingTypeEnum.NONE ? value.ToString() : default;
        }

        public StatusEnum StatusEnum
        {
            // A null Status maps to NONE without calling EnumUtils; any other string is passed to
            // EnumUtils as is.
            get => ObjectUtils.IsNull(Status) ? StatusEnum.NONE : EnumUtils.GetEnum<StatusEnum>(Status);
        }

        public bool IsCreditCard()
        {
            // Reads through BillingTypeEnum, so the result depends on EnumUtils accepting the
            // stored BillingType string.
            return BillingTypeEnum == BillingTypeEnum.CREDIT_CARD;
        }
    }
}
