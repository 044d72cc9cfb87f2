/*
 * Groups the flags and amounts that gate Pix use: service availability, the transfer debit fee,
 * the daily transaction count cap and balance limits.
 */
namespace Garmero.Core.Models.Pix
{
    public class PixExtraDataConfigDTO
    {
        public bool CanUsePix { get; set; }

        public bool IsServiceAvailable { get; set; }

        public bool ShouldChargeDebitFeeForTransfers { get; set; }

        public bool IsReachedTodayMaxNumberOfTransactions { get; set; }

        public decimal AvailableDailyLimit { get; set; }

        public decimal AccountBalance { get; set; }

        public decimal MaxDebitValue { get; set; }

        public int MaxNumberOfDailyTransactions { get; set; }
    }
}
