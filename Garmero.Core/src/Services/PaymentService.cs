/*
 * Resolves a Pix transaction id to its payment by fetching the transaction and then the payment it
 * links to; the calls run in sequence because the second needs the first's payment id.
 */
using System.Threading.Tasks;
using Garmero.Core.Api.Actions.Pix;
using Garmero.Core.Models.Pix.Transactions;

namespace Garmero.Core.Services
{
    public static class PaymentService
    {
        /// <summary>
        /// Returns null if either lookup fails or the transaction has no linked payment.
        /// </summary>
        public static async Task<PaymentModel> FindByPixTransactionId(string pixTransactionId)
        {
            var pixTransactionResult = await ApiTransactionActions.Find(pixTransactionId);
            if (pixTransactionResult.GetResponse(out PixTransactionDTO pixTransaction))
            {
                if (pixTransaction.Payment == null)
                {
                    return null;
                }

                // The payment is looked up by the id carried on the transaction, not by the Pix
                // transaction id.
                var paymentResult = await ApiPaymentActions.Get(pixTransaction.Payment.Id);
                if (paymentResult.GetResponse(out PaymentModel payment))
                {
                    return payment;
                }
            }

            return null;
        }
    }
}
