/*
 * Describes a Pix key found outside the account, with its institution and owner. A null
 * BelongsToCustomer stays distinct from false. PixTransferAddressKeyDTO copies Key and TypeEnum
 * from it.
 */
using Garmero.Core.Models.Pix.AddressKey.Enums;

namespace Garmero.Core.Models.Pix.AddressKey
{
    public class PixExternalAddressKeyDTO
    {
        public string Type { get; set; }

        public string Key { get; set; }

        public string Ispb { get; set; }

        public string IspbName { get; set; }

        public bool? BelongsToCustomer { get; set; }

        public PixExternalAddressKeyOwnerDTO Owner { get; set; }

        public PixAddressKeyType TypeEnum => EnumUtils.GetEnum<PixAddressKeyType>(Type);
    }
}
