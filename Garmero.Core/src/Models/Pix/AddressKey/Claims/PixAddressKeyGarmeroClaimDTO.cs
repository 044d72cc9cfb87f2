/*
 * Identifies a claim by Pix key text and KeyType string. TypeEnum converts the Type string to
 * PixAddressKeyClaimType on each read.
 */
using Garmero.Core.Models.Pix.AddressKey.Claims.Enums;
using Garmero.Core.Models.Pix.AddressKey.Request;
namespace Garmero.Core.Models.Pix.AddressKey.Claims
{
    public class PixAddressKeyGarmeroClaimDTO
    {
        public string Id { get; set; }

        public string PixKey { get; set; }

        public string KeyType { get; set; }

        public string Type { get; set; }

        public PixAddressKeyClaimType TypeEnum => EnumUtils.GetEnum<PixAddressKeyClaimType>(Type);
    }
}
