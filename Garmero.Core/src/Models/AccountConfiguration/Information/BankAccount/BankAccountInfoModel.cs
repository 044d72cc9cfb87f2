/*
 * Describes a bank account registered for transfers, with status and account type stored as
 * strings and exposed as enums through JsonIgnore wrappers. Derived properties format agency and
 * account numbers with their check digits and decide deletability and awaiting-authorization state
 * from the parsed status. ShouldShowTransferDaysWarningDialog compares a newly selected account
 * type with this account and the main account to decide whether a warning dialog appears.
 */
using Garmero.Core.Models.CriticalAction.Authorization;
using Newtonsoft.Json;

namespace Garmero.Core.Models.AccountConfiguration.Information.BankAccount
{
    public class BankAccountInfoModel
    {
        public string @object { get; set; }
        public string BankAccountInfoId { get; set; }
        public string MainBankAccountInfoId { get; set; }
        public string Status { get; set; }
        public string DenialReason { get; set; }
        public bool ThirdPartyAccount { get; set; }
        public string Name { get; set; }
        public string CpfCnpj { get; set; }
        public string ResponsibleName { get; set; }
        public string ResponsiblePhone { get; set; }
        public string ResponsibleEmail { get; set; }
        public string ResponsibleMessage { get; set; }
        public string Bank { get; set; }
        public string Agency { get; set; }
        public string AgencyDigit { get; set; }
        public string Account { get; set; }
        public string AccountDigit { get; set; }
        public string BankAccountType { get; set; }
        public string AccountName { get; set; }
        public bool MainAccount { get; set; }
        public bool NotifyThirdPartyOnConfirmation { get; set; }
        public string LastFailedTransferReason { get; set; }
        public bool Deleted { get; set; }
        public CriticalActionModel CriticalAction { get; set; }
        /// <summary>
        /// A non-main account can always be deleted; the main one only while its status parses to
        /// AWAITING_BANK_ACCOUNT_UPDATE.
        /// </summary>
        public bool CanBeDeleted => !MainAccount || StatusEnum == StatusEnum.AWAITING_BANK_ACCOUNT_UPDATE;

        /// <summary>
        /// Example: Account "12345" with AccountDigit "6" gives "12345 - 6"; a null or empty digit
        /// returns Account alone, and AgencyAndDigit follows the same rule.
        /// </summary>
        public string AccountAndDigit
        {
            get
            {
                if (string.IsNullOrEmpty(AccountDigit))
                {
                    return Account;
                }
                return Account + " - " + AccountDigit;
            }
        }

        public string AgencyAndDigit
        {
            get
            {
                if (string.IsNullOrEmpty(AgencyDigit))
                {
                    return Agency;
                }
                return Agency + " - " + AgencyDigit;
            }
        }

        /// <summary>
        /// Reads and writes both go through the BankAccountType string, so setting the enum changes
        /// what is serialized, while the enum itself is skipped by JSON.
        /// </summary>
        [JsonIgnore]
        public BankAccountType BankAccountTypeEnum
        {
            get { return EnumUtils.GetEnum<BankAccountType>(BankAccountType); }
            set { BankAccountType = value.ToString(); }
        }

        [JsonIgnore]
        public StatusEnum StatusEnum
        {
            get { return EnumUtils.GetEnum<StatusEnum>(Status); }
            set { Status = value.ToString(); }
        }

        /// <summary>
        /// True when the parsed status is one of those returned by
        /// BankAccountInfoStatusMethods.AwaitingCriticalActionList.
        /// </summary>
        public bool IsAwaitingAuthorization => StatusEnum.IsIn(BankAccountInfoStatusMethods.AwaitingCriticalActionList());

        /// <summary>
        /// Returns false at once when the shared user config has immediate checkout or the selected
        /// type equals the current one; mainBankAccount may be null.
        /// </summary>
        public bool ShouldShowTransferDaysWarningDialog(BankAccountType selectedType, BankAccountInfoModel mainBankAccount)
        {
            if (SharedUserConfig.HasImmediateCheckout)
                return false;
            //HÁ MUDANÇA?
            if (selectedType == BankAccountTypeEnum)
                return false;
            //CONTA POUPANÇA
            var hasMainBankAccount = mainBankAccount.IsNotNull();
            // Choosing savings warns when there is no main account or when this account is itself
            // the main one.
            if (selectedType.IsPoupanca() && (!hasMainBankAccount || MainAccount))
                return true;
            //CONTA PRINCIPAL É POUPANÇA E EDITOU OUTRA CONTA
            if (!MainAccount && mainBankAccount != null && mainBankAccount.BankAccountTypeEnum.IsPoupanca())
                return true;

            // Example: a secondary account switching from savings to checking while the main
            // account is checking reaches here and gets false.
            return false;
        }
    }
}
