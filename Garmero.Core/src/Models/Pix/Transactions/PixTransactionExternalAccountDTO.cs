/*
 * Holds the IspbName, Name and CpfCnpj of the external account in a Pix transaction.
 */
namespace Garmero.Core.Models.Pix.Transactions
{
    public class PixTransactionExternalAccountDTO
    {
        public string IspbName { get; set; }

        public string Name { get; set; }

        public string CpfCnpj { get; set; }
    }
}
