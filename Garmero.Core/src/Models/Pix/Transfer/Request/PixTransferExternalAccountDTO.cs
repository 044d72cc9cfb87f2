/*
 * Describes a destination account by bank details instead of a key: nullable Ispb, Agency, account
 * number and digit, account type and holder identity.
 */
using Garmero.Core.Models.Pix.Transfer.Enums;

namespace Garmero.Core.Models.Pix.Transfer.Request
{
    public class PixTransferExternalAccountDTO
    {
        public long? Ispb { get; set; }

        public string IspbName { get; set; }

        public string Agency { get; set; }

        public string Account { get; set; }

        public string AccountNumber { get; set; }

        public string AccountDigit { get; set; }

        public PixAccountType AccountType { get; set; }

        public string Name { get; set; }

        public string CpfCnpj { get; set; }
    }
}
