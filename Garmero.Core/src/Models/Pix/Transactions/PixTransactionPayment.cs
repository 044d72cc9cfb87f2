/*
 * Links a transaction to a payment by Id and InvoiceNumber.
 */
namespace Garmero.Core.Models.Pix.Transactions
{
    public class PixTransactionPayment
    {
        public string Id { get; set; }

        public string InvoiceNumber { get; set; }
    }
}
