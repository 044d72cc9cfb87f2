/*
 * Holds account settings as public read-write properties with no logic of its own, so each value
 * is whatever a caller last assigned, and unassigned ones keep C# defaults: zero for numbers,
 * false for flags, null for objects and strings.
 */
using System.Collections.Generic;
using Garmero.Core.Models.Account.Configuration;
using Garmero.Core.Models.AccountConfiguration.Information.BankSlip;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using Garmero.Core.Models;

namespace Garmero.Core
{
    /// <summary>
    /// Any code holding a reference can change any setting, so one shared instance shows each
    /// change to every holder.
    /// </summary>
    public class AccountConfigModel
    {
        /// <summary>
        /// The minimum and maximum amounts are independent values; nothing in this class keeps a
        /// minimum at or below its maximum.
        /// </summary>
        public decimal MaxPaymentValue { get; set; }
        public decimal MinPaymentValue { get; set; }
        public decimal MaxPaymentValueWithoutBankRegistration { get; set; }
        /// <summary>
        /// Being an int, an unset count reads as 0, so an unset limit looks the same as a limit of
        /// zero.
        /// </summary>
        public int MaxInstallmentCount { get; set; }
        public decimal MinCreditCardPaymentValue { get; set; }
        public decimal MinCreditCardSubscriptionValue { get; set; }
        public AccountManagerModel AccountManager { get; set; }
        public bool PredefinedInvoiceOptions { get; set; }
        public AuthorizationDeviceModel AuthorizationDevice { get; set; }
        public RegisterStatusModel CustomerRegisterStatus { get; set; }
        public bool MultipleBankAccountsEnabled { get; set; }
        public bool BankAccountInfoApprovalIsNotRequired { get; set; }
        public bool BillPaymentEnabled { get; set; }
        public bool HasCriticalActionConfig { get; set; }
        public bool HasConfirmedTransfer { get; set; }
        public bool CanAnticipateBoleto { get; set; }
        public bool CannotUseReferral { get; set; }
        public BankSlipFeeModel BankSlipFee { get; set; }
        /// <summary>
        /// Starts as null rather than an empty list, so readers must assign a list or check for
        /// null before iterating.
        /// </summary>
        public List<AbTestModel> AbTests { get; set; }
        public string ReferralInvitationUrl { get; set; }
        public InterestConfigModel InterestConfig { get; set; }
        public decimal PhoneCallNotificationFee { get; set; }
        public bool HasImmediateCheckout { get; set; }
        public int CampaignMaxInstallmentCount { get; set; }
        public decimal MinTransferValue { get; set; }
        public decimal MinValueWithoutTransferFee { get; set; }
        public PaymentDunningConfig PaymentDunningConfig { get; set; }
        public CustomerFeatureModel CustomerFeature { get; set; }
        public LinkedAccountModel ThirdPartyAuthentication { get; set; }
        /// <summary>
        /// Read with the balance-limit checks of the deletion checklist. The balance flags there
        /// arrive already computed.
        /// </summary>
        public decimal AccountCancellationMaxBalance { get; set; }
        public bool CanBeRegisteredOnIntercom { get; set; }
        public AnticipationPromotionInfo AnticipationPromotionInfo { get; set; }
        public PixConfig PixConfig { get; set; }
        public FeeConfig FeeConfig { get; set; }
        public GarmeroCardConfig GarmeroCardConfig { get; set; }
        public InvoiceConfigDTO InvoiceConfig { get; set; }
        public CreditBureauReportConfigDTO CreditBureauReportConfig { get; set; }

        /// <summary>
        /// Kept apart from AuthorizationDevice; setting either one leaves the other unchanged.
        /// </summary>
        public bool CanUseSmsTokenAsAuthorizationDevice { get; set; }
        
        /// <summary>
        /// Stays false until assigned, since no member here derives it from other properties.
        /// </summary>
        public bool ShouldRequestFingerprint { get; set; }
    }
}
