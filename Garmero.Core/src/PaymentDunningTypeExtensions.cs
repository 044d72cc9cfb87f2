/*
 * Adds checks telling whether a PaymentDunningType is debt recovery assistance or credit bureau,
 * each by testing equality with one value.
 */
namespace Garmero.Core
{
    public static class PaymentDunningTypeExtensions
    {
        public static bool IsDebtRecoveryAssistance(this PaymentDunningType paymentDunningType)
            => paymentDunningType == PaymentDunningType.DEBT_RECOVERY_ASSISTANCE;

        public static bool IsCreditBureau(this PaymentDunningType paymentDunningType)
            => paymentDunningType == PaymentDunningType.CREDIT_BUREAU;
    }
}
