/*
 * Approval states of commercial information; APPROVED is 0, so an unset status reads as approved.
 */
namespace Garmero.Core.Models.AccountConfiguration.Information.Commercial.Enums {

    public enum CommercialInfoStatus {
        APPROVED,
        AWAITING_ACTION_AUTHORIZATION,
        DENIED,
        REJECTED,
        PENDING,
        ANALYZING
    }
}
