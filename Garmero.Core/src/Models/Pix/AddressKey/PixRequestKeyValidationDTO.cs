/*
 * Tells whether a key may be requested and, if not, why in DenialReason.
 */
using Garmero.Core.Models.Pix.AddressKey.Enums;

namespace Garmero.Core.Models.Pix.AddressKey
{
    public class PixRequestKeyValidationDTO
    {
        public bool CanRequest { get; set; }

        public string DenialReason { get; set; }
    }
}
