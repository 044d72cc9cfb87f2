/*
 * Records one financial transaction with value, type, date, description and the id of a related
 * Pix transaction, payment, transfer or anticipation.
 */
using System;

namespace Garmero.Core.Models.FinancialTransaction
{
    public class FinancialTransaction
    {
        public decimal Value { get; set; }
        public string Type { get; set; }
        public string Date { get; set; }
        public string Description { get; set; }
        public string PixTransactionId { get; set; }
        public string PaymentId { get; set; }
        public string TransferId { get; set; }
        public string AnticipationId { get; set; }

        /// <summary>
        /// Parsed from the Type string on every read.
        /// </summary>
        public FinancialTransactionType TypeEnum => EnumUtils.GetEnum<FinancialTransactionType>(Type);
    }
}
