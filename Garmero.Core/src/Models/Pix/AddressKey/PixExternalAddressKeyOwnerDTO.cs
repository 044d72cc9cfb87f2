/*
 * Holds the Name and CpfCnpj of an external Pix key's owner.
 */
namespace Garmero.Core.Models.Pix.AddressKey
{
    public class PixExternalAddressKeyOwnerDTO
    {
        public string Name { get; set; }

        public string CpfCnpj { get; set; }
    }
}
