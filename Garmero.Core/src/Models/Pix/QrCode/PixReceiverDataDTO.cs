/*
 * Holds the Name, CpfCnpj and IspbName of a QR code's receiver.
 */
namespace Garmero.Core.Models.Pix.QrCode
{
    public class PixReceiverDataDTO
    {
        public string Name { get; set; }

        public string CpfCnpj { get; set; }

        public string IspbName { get; set; }
    }
}
