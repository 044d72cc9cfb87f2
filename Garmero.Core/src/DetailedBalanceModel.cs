/*
 * Breaks down the account balance into values waiting for payment, confirmed and available, with
 * flags for allowed transfers, bill payments and card use and for a pending critical-action
 * authorization.
 */
namespace Garmero.Core
{
    public class DetailedBalanceModel
    {
        public string @object { get; set; }

        public decimal WaitingPaymentValue { get; set; }

        public decimal ConfirmedValue { get; set; }

        public decimal Balance { get; set; }

        public bool AwaitingCriticalActionAuthorization { get; set; }

        public bool TransferAllowed { get; set; }

        public bool BillAllowed { get; set; }

        public bool GarmeroCardAllowed { get; set; }
    }
}
