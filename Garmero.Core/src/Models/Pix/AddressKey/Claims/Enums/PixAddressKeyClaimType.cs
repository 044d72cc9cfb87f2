/*
 * Two kinds of Pix address key claim: ownership claim (0) or portability (1).
 */
namespace Garmero.Core.Models.Pix.AddressKey.Claims.Enums {
    public enum PixAddressKeyClaimType {
        OWNERSHIP_CLAIM,
        PORTABILITY
    }
}
