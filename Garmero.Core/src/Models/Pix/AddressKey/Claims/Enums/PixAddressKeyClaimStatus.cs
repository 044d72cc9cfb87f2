/*
 * States of a Pix address key claim, nine in all; AWAITING_REQUEST is 0 and therefore the default
 * value.
 */
namespace Garmero.Core.Models.Pix.AddressKey.Claims.Enums {
    public enum PixAddressKeyClaimStatus {
        AWAITING_REQUEST,
        REQUESTED,
        AWAITING_APPROVAL,
        APPROVED,
        AWAITING_OWNERSHIP_TRANSFER,
        DONE,
        AWAITING_CANCELLATION,
        CANCELLED,
        ERROR
    }
}
