/*
 * Name and CpfCnpj of a QR code payer, used in both creation requests and decoded data.
 */
namespace Garmero.Core.Models.Pix.QrCode
{
    public class PixQrCodePayerDataDTO
    {
        public string Name { get; set; }

        public string CpfCnpj { get; set; }
    }
}
