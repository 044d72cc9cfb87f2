/*
 * Six actions that can be applied to a payment campaign, DISABLE being 0.
 */
namespace Garmero.Core.Models.PaymentCampaign.Enums
{
    public enum PaymentCampaignAction
    {
        DISABLE,
        ENABLE,
        SHARE,
        DELETE,
        RESTORE,
        EDIT
    }
}
