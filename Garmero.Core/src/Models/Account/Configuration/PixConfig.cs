/*
 * Pix settings: claim and portability day limits, key counts per person type, a length limit,
 * fee-free transaction count, business-hour bounds and fees, plus an optional address key sync
 * window and promotion display settings.
 */
using System;

namespace Garmero.Core.Models.Account.Configuration
{
    public class PixConfig
    {
        public int MaxOwnershipClaimDays { get; set; }
        public int MaxPortabilityDays { get; set; }
        public int PersonTypeFisicaMaxKeys { get; set; }
        public int PersonTypeJuridicaMaxKeys { get; set; }
        public int StaticQrCodeAddressKeyAndDescriptionMaxLength { get; set; }
        public int MonthlyTransactionsCountWithoutChargeFee { get; set; }
        public int MinimumBusinessHourToCreateTransaction { get; set; }
        public int MaximumBusinessHourToCreateTransaction { get; set; }
        public decimal CreditFeeValue { get; set; }
        public decimal DebitFeeValue { get; set; }
        public AddressKeySyncWindow AddressKeySyncWindow { get; set; }
        public PromotionInfo PromotionInfo { get; set; }
    }

    public class AddressKeySyncWindow
    {
        /// <summary>
        /// Both bounds are nullable, so a window may lack a start, an end or both.
        /// </summary>
        public TimeSpan? StartTime { get; set; }
        public TimeSpan? EndTime { get; set; }
    }

    public class PromotionInfo
    {
        public bool CanDisplay { get; set; }
        /// <summary>
        /// Recurrence interval for the promotion, stored as milliseconds in a long.
        /// </summary>
        public long RecurrenceInMilliseconds { get; set; }
    }
}
