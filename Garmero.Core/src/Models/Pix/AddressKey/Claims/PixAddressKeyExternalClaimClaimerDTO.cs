/*
 * Holds the Ispb and IspbName of whoever makes a key claim.
 */
namespace Garmero.Core.Models.Pix.AddressKey.Claims
{
    public class PixAddressKeyExternalClaimClaimerDTO
    {
        public string Ispb { get; set; }

        public string IspbName { get; set; }
    }
}
