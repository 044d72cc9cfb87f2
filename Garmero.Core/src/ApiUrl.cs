/*
 * Gathers the relative paths of the server resources as string constants that request code hands
 * to ApiGenericRequest along with an action, as ApiConsumerActions does with apiCriticalActions
 * and "validate". Most paths sit under api/v2/, and some resources also have an api/v3/ path kept
 * as a separate constant. Being const, each value is copied into the calling code at compile time,
 * so code in another assembly keeps an old value until it is rebuilt.
 */
namespace Garmero.Core
{
    /// <summary>
    /// Resource paths, relative to Connection.ServerUrl. Callers append the action or id
    /// directly, so each ends with "/", except apiAlertNotification and apiSubscription, which
    /// get a "/..." suffix.
    /// </summary>
    public static class ApiUrl
    {
        public const string apiAbTest = "api/v2/abTest/";
        public const string apiAccount = "api/v2/account/";
        public const string apiAccountActivationRequest = "api/v2/accountActivationRequest/";
        /// <summary>
        /// Same resource name as apiAccount under the v3 prefix; the two are separate constants and
        /// each caller picks the version it needs.
        /// </summary>
        public const string apiAccountv3 = "api/v3/account/";
        public const string apiAccountValidateActivationCode = "api/v2/accountValidateActivationCode/";
        /// <summary>
        /// Appending an id straight onto this would give "api/v2/alertNotification" followed by the
        /// id with no separator, so any suffix must start with its own "/".
        /// </summary>
        public const string apiAlertNotification = "api/v2/alertNotification";
        public const string apiAuthorizationDevice = "api/v2/authorizationDevice/";
        public const string apiBank = "api/v2/bank/";
        public const string apiBankAccountInfo = "api/v2/bankAccountInfo/";
        public const string apiBill = "api/v2/bill/";
        public const string apiBoletoInfo = "api/v2/boletoInfo/";
        public const string apiBusinessActivity = "api/v2/businessActivity/";
        public const string apiCity = "api/v2/city/";
        public const string apiCommunity = "api/v2/community/";
        public const string apiCreditBureauReport = "api/v2/creditBureauReport/";
        public const string apiCreditCard = "api/v2/creditCard/";
        /// <summary>
        /// Differs from apiCriticalActions below only in its last segment, so picking the wrong one
        /// of the two still compiles.
        /// </summary>
        public const string apiCriticalActionConfig = "api/v2/criticalActionConfig/";
        /// <summary>
        /// Used by ApiConsumerActions.CriticalActionsValidate, which posts to the "validate" action
        /// under this path.
        /// </summary>
        public const string apiCriticalActions = "api/v2/criticalActions/";
        public const string apiCustomer = "api/v2/customer/";
        public const string apiCustomerFiscalConfig = "api/v2/customerFiscalConfig/";
        public const string apiCustomerFiscalInfo = "api/v2/customerFiscalInfo/";
        public const string apiCustomerInvoice = "api/v2/customerInvoice/";
        public const string apiCustomerInvoiceServices = "api/v2/customerInvoiceServices/";
        public const string apiDashboard = "api/v2/dashboard/";
        public const string apiDocumentation = "api/v2/documentation/";
        public const string apiExternalOnboarding = "api/v2/externalOnboarding/";
        public const string apiFacebookJsonAuth = "api/v2/facebookJsonAuth/";
        public const string apiFinance = "api/v2/finance/";
        public const string apiFinancialTransaction = "api/v2/financialTransaction/";
        public const string apiGarmeroCard = "api/v2/garmeroCard/";
        public const string apiGarmeroCardRecharge = "api/v2/garmeroCardRecharge/";
        public const string apiHome = "api/v2/home/";
        public const string apiInstallments = "api/v2/installments/";
        public const string apiInvoiceConfig = "api/v2/invoiceConfig/";
        public const string apiMobileAlert = "api/v2/mobileAlert/";
        public const string apiMyAccount = "api/v2/myAccount/";
        public const string apiNetPromoterScore = "api/v2/netPromoterScore/";
        public const string apiNotifications = "api/v2/notifications/";
        public const string apiPayment = "api/v2/payment/";
        public const string apiPaymentDocument = "api/v2/paymentDocument/";
        public const string apiPaymentDunning = "api/v2/paymentDunning/";
        public const string apiPaymentLink = "api/v2/paymentLink/";
        /// <summary>
        /// The v3 payment path; apiPayment above stays the v2 one, and callers choose between them.
        /// </summary>
        public const string apiPaymentV3 = "api/v3/payment/";
        public const string apiPixAddressKeys = "api/v2/pixAddressKeys/";
        public const string apiPixAddressKeysExternalClaims = "api/v2/pixAddressKeysExternalClaims/";
        public const string apiPixAddressKeysGarmeroClaims = "api/v2/pixAddressKeysGarmeroClaims/";
        public const string apiPixInstitutions = "api/v2/pixInstitutions/";
        public const string apiPixQrCode = "api/v2/pixQrCode/";
        public const string apiPixTransactions = "api/v2/pixTransactions/";
        public const string apiPixTransfers = "api/v2/pixTransfers/";
        public const string apiPostalCode = "api/v2/postalCode/";
        public const string apiPostalServiceCancel = "api/v2/postalServiceCancel/";
        public const string apiPostalServiceSend = "api/v2/postalServiceSend/";
        public const string apiPostalServiceValidate = "api/v2/postalServiceValidate/";
        public const string apiReceivableAnticipation = "api/v2/receivableAnticipation/";
        /// <summary>
        /// The v3 path beside apiReceivableAnticipation, ending in "/" like it.
        /// </summary>
        public const string apiReceivableAnticipationV3 = "api/v3/receivableAnticipation/";
        /// <summary>
        /// Referral has only this v3 path among these constants.
        /// </summary>
        public const string apiReferralV3 = "api/v3/referral/";
        public const string apiRevenueService = "api/v2/revenueService/";
        /// <summary>
        /// Unlike apiSubscriptionV3 just below, this has no trailing slash, so moving a call
        /// between the two means adding or dropping the leading "/" of its suffix.
        /// </summary>
        public const string apiSubscription = "api/v2/subscription";
        public const string apiSubscriptionV3 = "api/v3/subscription/";
        public const string apiTemporaryFile = "api/v2/temporaryFile/";
        public const string apiTimelineEvents = "api/v2/timelineEvents/";
        public const string apiTransfer = "api/v2/transfer/";
        public const string apiUser = "api/v2/user/";
        public const string apiUserMobileDevice = "api/v2/userMobileDevice/";
        public const string apiUserV3 = "api/v3/user/";
        public const string apiWizard = "api/v2/wizard/";
        /// <summary>
        /// Named without the api prefix that the other constants carry, though its value follows
        /// the same api/v2/ pattern.
        /// </summary>
        public const string authorizationDeviceUpdateRequest = "api/v2/authorizationDeviceUpdateRequest/";
        /// <summary>
        /// Also named without the api prefix, with a value in the same api/v2/ form.
        /// </summary>
        public const string userImpersonationRequest = "api/v2/userImpersonationRequest/";
    }
}
