/*
 * Base for anticipation models that come from either a payment or an installment; each derived
 * value reads the payment first and falls back to the installment when the payment is null.
 */
namespace Garmero.Core
{
    public abstract class BaseAnticipationOriginModel
    {
        public InstallmentModel Installment { get; set; }
        public PaymentModel Payment { get; set; }
        
        /// <summary>
        /// Also falls back when the payment has no customer or the customer name is null; if the
        /// fallback is taken and Installment is null, a NullReferenceException is thrown.
        /// </summary>
        public string CustomerName => Payment?.Customer?.Name ?? Installment.GetCustomerModel().Name;
        public decimal DomainNetValue => Payment?.NetValue ?? Installment.NetValue;
        public BillingTypeEnum DomainBillingType => Payment?.BillingTypeEnum ?? Installment.BillingTypeEnum;
    }
}
