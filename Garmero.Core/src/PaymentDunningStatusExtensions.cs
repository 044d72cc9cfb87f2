/*
 * Adds yes-or-no checks on PaymentDunningStatusEnum for the cancelled, awaiting-cancellation and
 * denied states. Each compares with a single value, so awaiting cancellation does not count as
 * cancelled.
 */
namespace Garmero.Core
{
    public static class PaymentDunningStatusExtensions
    {
        public static bool IsCancelled(this PaymentDunningStatusEnum dunningStatusEnum)
            => dunningStatusEnum == PaymentDunningStatusEnum.CANCELLED;
        
        public static bool IsAwaitingCancellation(this PaymentDunningStatusEnum dunningStatusEnum)
            => dunningStatusEnum == PaymentDunningStatusEnum.AWAITING_CANCELLATION;
        
        public static bool IsDenied(this PaymentDunningStatusEnum dunningStatusEnum)
            => dunningStatusEnum == PaymentDunningStatusEnum.DENIED;
    }
}
