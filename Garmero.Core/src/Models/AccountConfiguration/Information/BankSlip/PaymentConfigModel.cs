/*
 * Carries whether the notarial protest message is shown and after how many days protest happens.
 */
namespace Garmero.Core.Models.AccountConfiguration.Information.BankSlip
{
    public class PaymentConfigModel
    {
        public string @object { get; set; }
        public bool ShowNotarialProtestMessage { get; set; }
        public int DaysToProtest { get; set; }
    }
}
