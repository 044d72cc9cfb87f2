/*
 * Describes one Pix transaction with its value, refunded value, effective date, receipt link,
 * refusal reason, linked payment and external account. StatusEnum, TypeEnum and OriginTypeEnum
 * parse Status, Type and OriginType through EnumUtils on every read, so the strings remain the
 * stored state. TypeEnum can be passed to IsCredit to classify the transaction.
 */
using System;

namespace Garmero.Core.Models.Pix.Transactions
{
    public class PixTransactionDTO
    {
        public string Id { get; set; }

        public string EndToEndIdentifier { get; set; }

        public decimal Value { get; set; }

        public decimal RefundedValue { get; set; }

        public string EffectiveDate { get; set; }

        public string Status { get; set; }

        public string Type { get; set; }

        public string OriginType { get; set; }

        public string Description { get; set; }

        public string TransactionReceiptUrl { get; set; }

        public string RefusalReason { get; set; }

        public PixTransactionPayment Payment { get; set; }

        public PixTransactionExternalAccountDTO ExternalAccount { get; set; }

        public Enums.PixTransactionStatus StatusEnum => EnumUtils.GetEnum<Enums.PixTransactionStatus>(Status);

        public Enums.PixTransactionType TypeEnum => EnumUtils.GetEnum<Enums.PixTransactionType>(Type);

        public Enums.PixTransactionOriginType OriginTypeEnum => EnumUtils.GetEnum<Enums.PixTransactionOriginType>(OriginType);
    }
}
