/*
 * Holds the flags and amounts that decide whether an anticipation promotion applies and whether
 * its modal may be shown.
 */
namespace Garmero.Core
{
    public class AnticipationPromotionInfo
    {
        public bool IsEligibleForReceivableAnticipationPromotion { get; set; }
        public decimal TotalValueAvailableForAnticipation { get; set; }
        public int PromotionRecurrenceDays { get; set; }
        public bool CanDisplayAnticipationPromotionModal { get; set; }
    }
}
