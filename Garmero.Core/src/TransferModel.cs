/*
 * Carries a transfer's amount, fee, status text, dates as text, destination account and linked
 * critical action; the two using directives bring in the bank-account and critical-action model
 * types. StatusEnum is the only computed member.
 */
using Garmero.Core.Models.AccountConfiguration.Information.BankAccount;
using Garmero.Core.Models.CriticalAction.Authorization;

namespace Garmero.Core
{
    /// <summary>
    /// A transfer to a bank account as the API sends it.
    /// </summary>
    public class TransferModel
    {
        public string Id { get; set; }
        public decimal Value { get; set; }
        public decimal TransferFee { get; set; }
        public string Status { get; set; }
        public string StatusDescription { get; set; }
        public string FailReason { get; set; }
        public string DateCreated { get; set; }
        public string ScheduleDate { get; set; }
        public string EffectiveDate { get; set; }
        public string TransactionReceiptUrl { get; set; }
        public bool CanBeCancelled { get; set; }
        public BankAccountInfoModel BankAccountInfo { get; set; }
        public CriticalActionModel CriticalAction { get; set; }

        /// <summary>
        /// Unlike the other models here, the status goes through EnumUtils.ParseStatus rather than
        /// GetEnum, and it is parsed again on every read.
        /// </summary>
        public StatusEnum StatusEnum => EnumUtils.ParseStatus(Status);
    }
}
