/*
 * Holds a recurring charge's fields as they arrive, with BillingType and Cycle kept as raw
 * strings. BillingTypeEnum and CycleEnum read and write those same two strings through EnumUtils,
 * so setting either enum property changes the stored text and the next read parses it again.
 */
namespace Garmero.Core
{
    /// <summary>
    /// A recurring charge as the API sends it; the computed properties turn its strings into enums.
    /// </summary>
    public class SubscriptionModel
    {
        public string Id { get; set; }
        public CustomerModel Customer { get; set; }
        public decimal Value { get; set; }
        public string BillingType { get; set; }
        public string Cycle { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Both dates stay as API text and are not parsed in this model.
        /// </summary>
        public string NextDueDate { get; set; }
        public string EndDate { get; set; }
        public PaymentInterestModel Interest { get; set; }
        public PaymentFineModel Fine { get; set; }
        public PaymentDiscountModel Discount { get; set; }
        /// <summary>
        /// Payments uses the paged list wrapper, so HasMore and ExtraData come along with the
        /// subscription's charges.
        /// </summary>
        public ObjectListModel<PaymentModel> Payments { get; set; }
        public bool HasFiscalConfig { get; set; }
        public bool HasBillingInfo { get; set; }
        public bool HasOverduePayments { get; set; }
        public bool HasPaymentsWithPendingInvoices { get; set; }
        public bool IsFirstPayment { get; set; }
        public bool SendPaymentByPostalService { get; set; }
        public bool ShouldAskCustomerAcquisitionChannel { get; set; }

        public BillingTypeEnum BillingTypeEnum
        {
            get
            {
                // Parsed from the string on every read and never cached, so a change to
                // BillingType shows at once.
                return EnumUtils.GetEnum<BillingTypeEnum>(BillingType);
            }
            set
            {
                // UNDEFINED is kept as null, as PaymentModel does.
                BillingType = value == BillingTypeEnum.UNDEFINED ? null : value.ToString();
            }
        }

        public CycleEnum CycleEnum
        {
            get
            {
                return EnumUtils.GetEnum<CycleEnum>(Cycle);
            }
            set
            {
                // Every value, with no null case, is written as its enum name.
                Cycle = value.ToString();
            }
        }
    }
}
