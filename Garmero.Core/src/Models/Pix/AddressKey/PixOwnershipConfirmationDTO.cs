/*
 * Carries only the Id returned for a key ownership confirmation.
 */
namespace Garmero.Core.Models.Pix.AddressKey
{
    public class PixOwnershipConfirmationDTO
    {
        public string Id { get; set; }
    }
}
