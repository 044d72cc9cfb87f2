/*
 * Holds one item of a payment campaign as strings plus nested payment, installment and
 * subscription models. IsInstallment and IsSubscription test their model with IsNotNull.
 * BillingTypeEnum parses BillingType through EnumUtils on every read.
 */
namespace Garmero.Core.Models.PaymentCampaign
{
    public class CampaignItemDTO
    {
        public string CustomerName { get; set; }

        public string BillingType { get; set; }

        public string SaleDate { get; set; }

        public string DueDate { get; set; }

        public string ExpirationDay { get; set; }

        public PaymentModel Payment { get; set; }

        public InstallmentModel Installment { get; set; }

        public SubscriptionModel Subscription { get; set; }

        public bool IsInstallment => Installment.IsNotNull();

        public bool IsSubscription => Subscription.IsNotNull();

        public BillingTypeEnum BillingTypeEnum => EnumUtils.GetEnum<BillingTypeEnum>(BillingType);
    }
}
