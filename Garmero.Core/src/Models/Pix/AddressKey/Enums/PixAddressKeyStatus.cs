/*
 * States of a Pix address key; AWAITING_ACTIVATION is the zero default.
 */
namespace Garmero.Core.Models.Pix.AddressKey.Enums {
    public enum PixAddressKeyStatus {
        AWAITING_ACTIVATION,
        ACTIVE,
        AWAITING_DELETION,
        AWAITING_ACCOUNT_DELETION,
        DELETED
    }
}
