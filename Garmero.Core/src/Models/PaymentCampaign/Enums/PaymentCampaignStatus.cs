/*
 * Campaign states; REMOVED is 0, so an unset status reads as removed.
 */
namespace Garmero.Core.Models.PaymentCampaign.Enums
{
    public enum PaymentCampaignStatus
    {
        REMOVED,
        ACTIVE,
        INACTIVE
    }
}
