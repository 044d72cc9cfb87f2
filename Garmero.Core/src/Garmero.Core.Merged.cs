/*
 * Shared constants for the core library: enums with explicit integer values, string-constant key
 * tables, and interfaces that core code calls for platform, analytics, crash logging,
 * conversation, session and settings services. Every enum pins each value, so adding a member at
 * the end keeps existing numbers, while inserting or renumbering changes what any stored or cast
 * integer means. Several enums reuse member names at different numbers, so converting between them
 * must go by name, not by cast. default(T) is the member at 0, which is not always a NONE member.
 */
namespace Garmero.Core
{
    /// <summary>
    /// NONE at 0 means an unset field of this type reads as no test. NEW_HOME is the only named
    /// test.
    /// </summary>
    public enum AbTestEnum
    {
        NONE = 0,
        NEW_HOME = 1
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// A is 0, so an unassigned variant reads as A rather than as no variant. There is no NONE
    /// member.
    /// </summary>
    public enum AbTestVariantEnum
    {
        A = 0,
        B = 1,
        C = 2
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// Three steps numbered 0 to 2; COMMERCIAL_STATUS is the default value of the type.
    /// </summary>
    public enum AccountApproveStepEnum
    {
        COMMERCIAL_STATUS = 0,
        BANK_STATUS = 1,
        DOCUMENT_STATUS = 2
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// Members 0 to 8 run in alphabetical order and 9 to 14 do not, so the numbers carry no
    /// ordering meaning. Add new channels at the end to keep existing values stable.
    /// </summary>
    public enum AcquisitionChannelOption
    {
        GOOGLE = 0,
        MAGAZINE = 1,
        OTHERS = 2,
        OUTDOOR = 3,
        PRETINHO_BASICO = 4,
        RADIO = 5,
        RECOMMENDATION = 6,
        SOCIAL_MEDIA = 7,
        TV = 8,
        EXTERNAL_MARKETING = 9,
        INSTAGRAM = 10,
        PODCAST = 11,
        SEARCH_ENGINE = 12,
        TUBE = 13,
        WEBSITE = 14
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// Same event names as FirebaseActionEnum but different numbers. PIX_CLAIM_REQUESTED is 30 here
    /// and 41 there, so an integer cast between the two enums picks the wrong member; map them
    /// through the member name.
    /// </summary>
    public enum AlertNotificationType
    {
        NONE = 0,
        BILL_PAYMENT_FAILED = 1,
        TRANSFER_FAILED = 2,
        DOCUMENTS_ANALYSIS_APPROVED = 3,
        DOCUMENTS_ANALYSIS_REJECTED = 4,
        COMMERCIAL_INFO_APPROVED = 5,
        COMMERCIAL_INFO_REJECTED = 6,
        BANK_ACCOUNT_INFO_APPROVED = 7,
        BANK_ACCOUNT_INFO_REJECTED = 8,
        GENERAL_APPROVAL_APPROVED = 9,
        EXTRA_DOCUMENT_REQUESTED = 10,
        INVOICE_CONFIG_REJECTED = 11,
        ANTECIPATION_DENIED = 12,
        ANTECIPATION_APPROVED = 13,
        DUNNING_PAID = 14,
        DUNNING_NEGOTIATED = 15,
        DUNNING_DENIED = 16,
        BANK_SLIP_FEE_PROMOTION_EXPIRATION = 17,
        BANK_SLIP_FEE_PROMOTION_CHANGED = 18,
        GARMERO_CARD_DELIVERY_FAILED = 19,
        PAYMENT_CHARGEBACK_REQUESTED = 20,
        INSTALLMENT_CHARGEBACK_REQUESTED = 21,
        AUTHORIZATION_DEVICE_UPDATE_REQUEST_APPROVED = 22,
        AUTHORIZATION_DEVICE_UPDATE_REQUEST_REJECTED = 23,
        AUTHORIZATION_DEVICE_UPDATE_REQUEST_SMS_TOKEN_TO_SMS_TOKEN_APPROVED = 24,
        AUTHORIZATION_DEVICE_UPDATE_REQUEST_SMS_TOKEN_TO_SMS_TOKEN_REJECTED = 25,
        AUTHORIZATION_DEVICE_UPDATE_REQUEST_SMS_TOKEN_TO_MOBILE_APP_TOKEN_APPROVED = 26,
        AUTHORIZATION_DEVICE_UPDATE_REQUEST_SMS_TOKEN_TO_MOBILE_APP_TOKEN_REJECTED = 27,
        AUTHORIZATION_DEVICE_UPDATE_REQUEST_MOBILE_APP_TOKEN_TO_MOBILE_APP_TOKEN_APPROVED = 28,
        AUTHORIZATION_DEVICE_UPDATE_REQUEST_MOBILE_APP_TOKEN_TO_MOBILE_APP_TOKEN_REJECTED = 29,
        PIX_CLAIM_REQUESTED = 30,
        PIX_CLAIM_REQUEST_APPROVED = 31,
        PIX_CLAIM_REQUEST_REFUSED = 32,
        PIX_CLAIM_CANCELLED = 33,
        PIX_CLAIM_DONE = 34,
        PIX_ADDRESS_KEY_ACTIVATED = 35,
        PIX_ADDRESS_KEY_ACTIVATE_REFUSED = 36,
        PIX_ADDRESS_KEY_DELETED = 37,
        PIX_ADDRESS_KEY_DELETE_REFUSED = 38,
        PIX_CLAIM_APPROVED = 39,
        PIX_CLAIM_APPROVAL_REFUSED = 40,
        PIX_CLAIM_CANCELLATION_SENT = 41,
        PIX_CLAIM_CANCELLATION_REFUSED = 42,
        PIX_DEBIT_DONE = 43,
        PIX_DEBIT_REFUSED = 44,
        PIX_CREDIT_RECEIVED = 45,
        PIX_CREDIT_REFUND_DONE = 46,
        PIX_CREDIT_REFUND_REFUSED = 47,
        PIX_DEBIT_REFUND_RECEIVED = 48,
        USER_IMPERSONATION_REQUEST = 49,
        ACCOUNT_TRANSFER_CANCELED = 50,
        BANK_SLIP_CANCEL_ATTEMPT = 51,
        BANK_SLIP_CANCEL_SUCCESS = 52,
        BANK_SLIP_PAID = 53,
        BANK_SLIP_REGISTERED = 54,
        CHARGEBACK_DISPUTE = 55,
        CHARGEBACK_RECEIVED = 56,
        CONTRACT_CANCELED = 57,
        CONTRACT_CHARGE_NOT_PAID = 58,
        CONTRACT_CHARGE_OVERDUE = 59,
        CONTRACT_CHARGE_PAID = 60,
        CONTRACT_CREATED = 61,
        CONTRACT_DELETED = 62,
        CONTRACT_UPDATED = 63,
        CUSTOMER_PAID = 64,
        GARMERO_CARD_APPROVED = 65,
        GARMERO_CARD_APPROVED_WITH_GARMERO_CARD_PURCHASE_ADD_UPDATE_REQUEST = 66,
        GARMERO_CARD_DENIED = 67,
        GARMERO_CARD_PURCHASE_ADD_UPDATE_REQUEST = 68,
        GARMERO_CARD_USED = 69,
        MARKDOWN_BANK_SLIP = 70,
        MARKDOWN_CREDIT_CARD_CHARGE = 71,
        NOTIFICATION_GARMERO_CARD_INVOICE = 72,
        NOTIFICATION_GARMERO_CARD_INVOICE_OVERDUE = 73,
        NOTIFICATION_PAYMENT_APPROVED = 74,
        NOTIFICATION_PAYMENT_CAUTION = 75,
        NOTIFICATION_PAYMENT_DANGEROUS = 76,
        PAYMENT_PERSON_DEBIT_CARD_PAYMENT_CONFIRMED = 77,
        PAYMENT_PERSON_DEBIT_CARD_PAYMENT_REFUNDED = 78,
        PAYMENT_PERSON_PAYMENT_SLIP_EXPIRED = 79,
        PAYMENT_PERSON_RECEIVED_PAYMENT_SLIP = 80,
        PAYMENT_PIX_DEBIT_CANCELED = 81,
        PAYMENT_PIX_DEBIT_INVALIDATED = 82,
        PAYMENT_PIX_RECEIVED = 83,
        PAYMENT_PIX_REFUND = 84,
        PAYMENT_PIX_REFUNDED = 85,
        PAYMENT_PIX_SCHEDULED = 86,
        PAYMENT_PIX_TRANSFER_FAILED = 87,
        PIX_CREDIT_PENDING = 88,
        PIX_CREDIT_REFUNDED = 89,
        PIX_CREDIT_REVERTED = 90,
        PIX_DEBIT_CANCELLED = 91,
        PIX_DEBIT_FAILED = 92,
        PIX_SCHEDULED_TRANSFER_CANCEL_ATTEMPT = 93,
        SECURITY_TOKEN_AUTHORIZATION = 94,
        SERVICE_TRANSFER_AFFECTED = 95,
        TRANSFER_RECEIVED = 96,
        TRANSFER_SENT = 97
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// NONE is 0, so the default means no action; CANCEL is the only real action.
    /// </summary>
    public enum AnticipationActionEnum
    {
        NONE = 0,
        CANCEL = 1
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// ALL sits at 0, so default(AnticipationStatus) and any zero read from storage come out as
    /// ALL, not as PENDING (1).
    /// </summary>
    public enum AnticipationStatus
    {
        ALL = 0,
        PENDING = 1,
        AWAITING_CONTRACT_AGREEMENT = 2,
        SCHEDULED = 3,
        CREDITED = 4,
        DEBITED = 5,
        OVERDUE = 6,
        DENIED = 7,
        CANCELLED = 8
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// Single member at 0: default(ApiMobileActionEnum) is CHARGE_NOW, so no value here means no
    /// action.
    /// </summary>
    public enum ApiMobileActionEnum
    {
        CHARGE_NOW = 0
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// Each constant is a key string. The string value, not the constant name, identifies the
    /// entry, so editing a value gives a different key. Being const, the strings are copied into
    /// callers at compile time, so other assemblies see a change only after rebuilding.
    /// </summary>
    public static class AppSharedSettingsKeys
    {
        public const string AUTHENTICATED_USERS = "authenticatedUsers";
        public const string CURRENT_USER = "currentUser";
        public const string CONNECTED_ON_SANDBOX = "connectedOnSandbox";
        public const string DISTINCT_ID = "distinctId";
        public const string AUTO_LOGIN_ENABLED = "autoLoginEnabled";
        public const string FIREBASE_TOKEN = "firebaseToken";
        public const string PENDING_ALERT = "pendingAlert";
        public const string BANKS = "banks";
        public const string EXECUTE_PERIOD = "executePeriod";
        public const string CAN_ASK_PERMISSION = "canAskPermission";
        public const string EXTERNAL_ONBOARDING_DATA = "externalOnboardingData";
        public const string CAN_SHOW_EXTERNAL_ONBOARINDG = "canShowExternalOnboarding";
        public const string CAN_SHOW_EXTERNAL_ONBOARINDG_INTRUDUCTION = "canShowExternalOnboardingIntruduction";
        public const string EXTERNAL_ONBOARDING_CURRENT_STEP = "externalOnboardingCurrentStep";
        public const string EXTERNAL_ONBOARDING_STEP = "externalOnboardingStep";
        public const string CUSTOMER_CONFIG = "customerConfig";
        public const string USER_ACTION_TRACKING = "userActionTracking";
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// Related actions are not adjacent: BLOCK is 5 and UNBLOCK is 8, so no range check over the
    /// numbers selects a group of actions.
    /// </summary>
    public enum GarmeroCardAction
    {
        EDIT_NAME = 0,
        INSERT_BALANCE = 1,
        VIEW_EXTRACT = 2,
        ACTIVATE = 3,
        FORGOT_PASSWORD = 4,
        BLOCK = 5,
        REMOVE = 6,
        CHANGE_PIN = 7,
        UNBLOCK = 8
    }
}
namespace Garmero.Core
{
    public enum GarmeroCardStatementType
    {
        PURCHASE = 0,
        WITHDRAWAL = 1
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// NONE is 0, and the other fifteen states are distinct members even where names sound close,
    /// such as BLOCKED (4), SUSPENDED (7) and LOCKED (8). Each needs its own case in a switch.
    /// </summary>
    public enum GarmeroCardStatus
    {
        NONE = 0,
        AWAITING_ACCOUNT_APPROVAL = 1,
        IN_TRANSIT = 2,
        ACTIVE = 3,
        BLOCKED = 4,
        EXPIRED = 5,
        CANCELLED = 6,
        SUSPENDED = 7,
        LOCKED = 8,
        NORMAL = 9,
        ORDERED = 10,
        PENDING = 11,
        UNBLOCKED = 12,
        PENDING_ACTIVATION = 13,
        WAITING_ACTIVATION_IN_ACQUIRER = 14,
        DAMAGED = 15
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// PHYSICAL (6) and VIRTUAL (7) share this enum with the brand members 1 to 5. There is no
    /// Flags attribute, so a value is meant to name one member.
    /// </summary>
    public enum GarmeroCardType
    {
        NONE = 0,
        ACESSO_CARD_MASTERCARD = 1,
        PAYSMART_ELO = 2,
        ELO_PREPAID = 3,
        ELO_DEBIT_BUSINESS = 4,
        ELO_DEBIT_BUSINESS_PREPAID = 5,
        PHYSICAL = 6,
        VIRTUAL = 7
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// ALL at 0 is the default. Numbers do not line up with DocumentSelectModeEnum, where
    /// TAKE_PHOTO is 0 while CAMERA here is 1, so the two cannot be cast into each other.
    /// </summary>
    public enum AttachmentPickerType
    {
        ALL = 0,
        CAMERA = 1,
        GALLERY = 2
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// Numeric order is not upload progress: FAIL (1) sits between PENDING (0) and UPLOADING (2),
    /// so a check like status &gt; PENDING also matches failures.
    /// </summary>
    public enum AttachmentStatusEnum
    {
        PENDING = 0,
        FAIL = 1,
        UPLOADING = 2,
        DONE = 3
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// NONE is 4, not 0, so default(AuthorizationDeviceStatus) is AWAITING_ACTIVATION. An unset
    /// field looks like a device awaiting activation unless NONE is assigned explicitly.
    /// </summary>
    public enum AuthorizationDeviceStatus
    {
        AWAITING_ACTIVATION = 0,
        ACTIVE = 1,
        LOCKED = 2,
        PENDING = 3,
        NONE = 4
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// CONTA_CORRENTE is 0 and therefore the default.
    /// </summary>
    public enum BankAccountType
    {
        CONTA_CORRENTE = 0,
        CONTA_POUPANCA = 1
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// DUE_DATE_ASC is 0, so ascending due date is the default ordering value.
    /// </summary>
    public enum BatchAnticipationPrioritizeType
    {
        DUE_DATE_ASC = 0,
        DUE_DATE_DESC = 1
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// VIEW is 0, so default(BillActionsEnum) is VIEW; no member means no action.
    /// </summary>
    public enum BillActionsEnum
    {
        VIEW = 0,
        SHARE_RECEIPT = 1,
        VIEW_RECEIPT = 2,
        DELETE = 3
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// Two members stand for no method: NONE (0) and UNDEFINED (6). A check for only one of them
    /// lets the other through.
    /// </summary>
    public enum BillingTypeEnum
    {
        NONE = 0,
        CREDIT_CARD = 1,
        MUNDIPAGG_CIELO = 2,
        TRANSFER = 3,
        DEPOSIT = 4,
        BOLETO = 5,
        UNDEFINED = 6,
        DEBIT_CARD = 7,
        PIX = 8,
        PIX_CREDIT_CARD = 9
    }
}
namespace Garmero.Core
{
    public enum BusinessActivityType
    {
        PRODUCT = 0,
        SERVICE = 1
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// DETACHED, RECURRENT and INSTALLMENT are 0 to 2. CustomerInvoiceOriginTypeEnum shares 0 and 2
    /// by name but puts PAYMENT at 1, so casting RECURRENT there yields PAYMENT.
    /// </summary>
    public enum ChargeTypeEnum
    {
        DETACHED = 0,
        RECURRENT = 1,
        INSTALLMENT = 2
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// MEI is 1 here but 3 in DocumentGroupType, and LIMITED (2) matches LIMITED_COMPANY (4). Map
    /// company types to document groups by name, not by cast.
    /// </summary>
    public enum CompanyType
    {
        INDIVIDUAL = 0,
        MEI = 1,
        LIMITED = 2,
        ASSOCIATION = 3
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// NONE is 10, the last member, so default(CreditCardBrandEnum) is ELO; a brand field left
    /// unset reads as ELO, not NONE.
    /// </summary>
    public enum CreditCardBrandEnum
    {
        ELO = 0,
        HIPERCARD = 1,
        DINERS = 2,
        AMEX = 3,
        VISA = 4,
        MASTERCARD = 5,
        DISCOVER = 6,
        VISA_ELECTRON = 7,
        JCB = 8,
        AURA = 9,
        NONE = 10
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// NONE is 0. GARMERO_CARD_BLOCK (29) sits apart from the other card actions at 16 to 19. Each
    /// DISABLE_ member has its own unrelated number, for example TRANSFER 1 and DISABLE_TRANSFER 9.
    /// Neither grouping nor pairing can be computed from the values.
    /// </summary>
    public enum CriticalActionType
    {
        NONE = 0,
        TRANSFER = 1,
        COMMERCIAL_INFO_UPDATE = 2,
        BANK_ACCOUNT_INSERT = 3,
        BANK_ACCOUNT_UPDATE = 4,
        BANK_ACCOUNT_DELETE = 5,
        BILL_INSERT = 6,
        BILL_DELETE = 7,
        GARMERO_CARD_RECHARGE = 8,
        DISABLE_TRANSFER = 9,
        DISABLE_BANK_ACCOUNT_UPDATE = 10,
        DISABLE_BILL = 11,
        DISABLE_COMMERCIAL_INFO_UPDATE = 12,
        DISABLE_GARMERO_CARD_RECHARGE = 13,
        TRANSFER_CANCELLING = 14,
        ACCOUNT_DISABLE = 15,
        GARMERO_CARD_ACTIVATE = 16,
        GARMERO_CARD_UNBLOCK = 17,
        GARMERO_CARD_CHANGE_PIN = 18,
        GARMERO_CARD_DELETE = 19,
        PIX_DELETE_ADDRESS_KEY = 20,
        PIX_SAVE_QR_CODE_DEBIT = 21,
        PIX_SAVE_ADDRESS_KEY_DEBIT = 22,
        PIX_SAVE_MANUAL_DEBIT = 23,
        PIX_REFUND_CREDIT = 24,
        NOTIFICATION_SCHEDULE = 25,
        NOTIFICATION_DISABLE = 26,
        NOTIFICATION_ENABLE = 27,
        NOTIFICATION_REQUEST = 28,
        GARMERO_CARD_BLOCK = 29
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// NONE at 0 means no inconsistency. Members 1 to 5 are single values, not flags, so one value
    /// reports one inconsistency.
    /// </summary>
    public enum CustomerFiscalInconsistenciesEnum
    {
        NONE = 0,
        CITY_NOT_INFORMED = 1,
        NOT_LEGAL_PERSON = 2,
        CITY_NOT_SUPPORTED = 3,
        MISSING_LEGAL_PERSON_INFO = 4,
        MISSING_NATURAL_PERSON_INFO = 5
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// CANCEL is 0 and the default; there is no no-action member.
    /// </summary>
    public enum CustomerInvoiceActionsEnum
    {
        CANCEL = 0,
        SYNCHRONIZE = 1,
        DOWNLOAD_PDF = 2,
        DOWNLOAD_XML = 3
    }
}
namespace Garmero.Core
{
    public enum CustomerInvoiceOriginTypeEnum
    {
        DETACHED = 0,
        PAYMENT = 1,
        INSTALLMENT = 2
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// One member at 0, so default(CustomerInvoiceServiceActionsEnum) is DELETE.
    /// </summary>
    public enum CustomerInvoiceServiceActionsEnum
    {
        DELETE = 0
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// NONE is 0. PROCESSING (9) is separate from PROCESSING_CANCELLATION (4), so a match on one
    /// does not cover the other.
    /// </summary>
    public enum CustomerInvoiceStatusEnum
    {
        NONE = 0,
        SCHEDULED = 1,
        SYNCHRONIZED = 2,
        AUTHORIZED = 3,
        PROCESSING_CANCELLATION = 4,
        CANCELED = 5,
        CANCELLATION_DENIED = 6,
        ERROR = 7,
        EFFECTIVE = 8,
        PROCESSING = 9
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// AWAITING_ACTIVATION is 0, so a status never set reads as awaiting activation; no NONE member
    /// exists.
    /// </summary>
    public enum CustomerStatusEnum
    {
        AWAITING_ACTIVATION = 0,
        PRE_VALIDATED = 1,
        ACTIVE = 2,
        BLOCKED = 3,
        DISABLED = 4
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// WEEKLY is 0 and the default cycle; values 0 to 6 are contiguous.
    /// </summary>
    public enum CycleEnum
    {
        WEEKLY = 0,
        BIWEEKLY = 1,
        MONTHLY = 2,
        BIMONTHLY = 3,
        QUARTERLY = 4,
        SEMIANNUALLY = 5,
        YEARLY = 6
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// NONE at 0. Members 1 to 11 are plain values, not bit flags, so reporting more than one needs
    /// a collection rather than a single combined value.
    /// </summary>
    public enum DeleteAccountRequestedActionType
    {
        NONE = 0,
        BALANCE_BELOW_LIMIT = 1,
        BALANCE_ABOVE_LIMIT = 2,
        CONFIRMED_OR_RISK_ANALISYS_PAYMENTS = 3,
        CHARGEBACK_PAYMENTS = 4,
        SCHEDULED_ANTICIPATIONS = 5,
        DUNNING_PAYMENTS = 6,
        PENDING_OR_PROCESSED_TRANSFERS = 7,
        PENDING_BILLS = 8,
        PENDING_GARMERO_CARD_RECHARGES = 9,
        PENDING_OR_SYNC_INVOICES = 10,
        PENDING_OR_AWAITING_CRITICAL_ACTION_AUTHORIZATION = 11
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// Each company kind is exactly 2 higher than in CompanyType: INDIVIDUAL 0 becomes
    /// INDIVIDUAL_COMPANY 2, and ASSOCIATION 3 becomes 5. That offset holds only while both enums
    /// keep their current order.
    /// </summary>
    public enum DocumentGroupType
    {
        GARMERO_ACCOUNT_OWNER = 0,
        BANK_ACCOUNT_OWNER = 1,
        INDIVIDUAL_COMPANY = 2,
        MEI = 3,
        LIMITED_COMPANY = 4,
        ASSOCIATION = 5,
        PARTNER = 6,
        DIRECTOR = 7
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// TAKE_PHOTO is 0 and the default mode.
    /// </summary>
    public enum DocumentSelectModeEnum
    {
        TAKE_PHOTO = 0,
        PICK_PHOTO = 1,
        CHOOSE_FILE = 2
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// IDENTIFICATION is 0, the default; IDENTIFICATION_SELFIE is the only other value.
    /// </summary>
    public enum DocumentType
    {
        IDENTIFICATION = 0,
        IDENTIFICATION_SELFIE = 1
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// Values are the day counts themselves, so (int)DueDateWarningDaysEnum.TEN is 10. No member is
    /// 0, so default(DueDateWarningDaysEnum) is an unnamed value and Enum.IsDefined returns false
    /// for it.
    /// </summary>
    public enum DueDateWarningDaysEnum
    {
        FIVE = 5,
        TEN = 10,
        FIFTEEN = 15
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// NONE is 0 and the default; END is the highest value at 33. Numeric order is not a grouping:
    /// MOBILE_PHONE_VALIDATION_SKIPPED (18) comes after NAME (17), apart from the other validation
    /// steps at 15 and 16. Ordinal comparisons between steps need checking against this list.
    /// </summary>
    public enum ExternalOnboadingStepId
    {
        NONE = 0,
        WELCOME = 1,
        PERSON_TYPE = 2,
        CPF = 3,
        CNPJ = 4,
        BIRTH_DATE = 5,
        EMAIL = 6,
        DATA_CONFIRMATION = 7,
        POSTAL_CODE = 8,
        ADDRESS = 9,
        BUSINESS_ACTIVITY_TYPE = 10,
        LOGIN_REGISTER = 11,
        BUSINESS_ACTIVITY = 12,
        PASSWORD = 13,
        MOBILE_PHONE = 14,
        MOBILE_PHONE_VALIDATION = 15,
        MOBILE_PHONE_VALIDATION_SUCCESS = 16,
        NAME = 17,
        MOBILE_PHONE_VALIDATION_SKIPPED = 18,
        COMPANY = 19,
        BANK_ACCOUNT_INFO_INTRODUCTION = 20,
        BANK_ACCOUNT_INFO_SELECT_BANK = 21,
        BANK_ACCOUNT_INFO_TYPE = 22,
        BANK_ACCOUNT_INFO_THIRD_PARTY = 23,
        BANK_ACCOUNT_INFO_DATA = 24,
        BANK_ACCOUNT_INFO_SAVED = 25,
        DOCUMENT_INTRODUCTION = 26,
        DOCUMENT_TYPE = 27,
        DOCUMENT = 28,
        DOCUMENT_SAVED = 29,
        DOCUMENT_SELFIE_INTRODUCTION = 30,
        DOCUMENT_SELFIE = 31,
        DOCUMENT_SELFIE_SAVED = 32,
        END = 33
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// NONE is 4, so default(ExtractPeriod) is TODAY rather than NONE.
    /// </summary>
    public enum ExtractPeriod
    {
        TODAY = 0,
        LAST_7_DAYS = 1,
        LAST_15_DAYS = 2,
        SELECT = 3,
        NONE = 4
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// No NONE member: PAYMENT_RECEIVED at 0 is also the value of any unset field.
    /// </summary>
    public enum ExtractType
    {
        PAYMENT_RECEIVED = 0,
        TRANSFER = 1,
        TRANSFER_FEE = 2,
        REVERSAL = 3,
        PAYMENT_REVERSAL = 4,
        PAYMENT_FEE = 5,
        PROMOTIONAL_CODE_CREDIT = 6,
        DEBIT = 7,
        RECEIVABLE_ANTICIPATION_CREDIT = 8,
        RECEIVABLE_ANTICIPATION_FEE = 9,
        RECEIVABLE_ANTICIPATION_DEBIT = 10,
        BILL_PAYMENT = 11
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// PERCENTAGE is 0 and the default.
    /// </summary>
    public enum FineTypeEnum
    {
        PERCENTAGE = 0,
        FIXED = 1
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// NONE is 0. Numbers differ from AlertNotificationType for the same names, for example
    /// GARMERO_CARD_DELIVERY_FAILED is 31 here and 19 there.
    /// </summary>
    public enum FirebaseActionEnum
    {
        NONE = 0,
        COMMERCIAL_INFORMATION_APPROVED = 1,
        COMMERCIAL_INFORMATION_DENIED = 2,
        BANK_ACCOUNT_APPROVED = 3,
        BANK_ACCOUNT_REJECTED = 4,
        DOCUMENT_ANALYSIS_APPROVED = 5,
        DOCUMENT_ANALYSIS_REJECTED = 6,
        GENERAL_APPROVAL_APPROVED = 7,
        GENERAL_APPROVAL_REJECTED = 8,
        FIRST_PAYMENT_RECEIVED = 9,
        PAYMENT_RECEIVED = 10,
        PAYMENT_CONFIRMED = 11,
        INSTALLMENT_CONFIRMED = 12,
        TRANSFER_CONFIRMED = 13,
        BILL_PAID = 14,
        GARMERO_CARD_RECHARGE_DONE = 15,
        CRITICAL_ACTIONS_AWAITING_AUTHORIZATION = 16,
        DEFERRED_NOT_AUTHORIZED_TRANSFER = 17,
        NOT_AUTHORIZED_TRANSFER = 18,
        EXPIRED_CRITICAL_ACTION = 19,
        INVITED_FRIEND_REGISTERED = 20,
        INVITED_FRIEND_FIRST_TRANSFER = 21,
        PAYMENT_REFUNDED = 22,
        INSTALLMENT_REFUNDED = 23,
        ANTICIPATION_DENIED = 24,
        ANTICIPATION_APPROVED = 25,
        ANTICIPATION_CONTRACT_DISAGREED = 26,
        ANTICIPATION_CREDITED = 27,
        COMMERCIAL_INFO_NOT_SENT = 28,
        DOCUMENTS_NOT_SENT = 29,
        DOCUMENTS_NECESSARY_TO_ANALYSIS_BEGIN = 30,
        GARMERO_CARD_DELIVERY_FAILED = 31,
        DUNNING_DENIED = 32,
        INSTALLMENT_CHARGEBACK_REQUESTED = 33,
        PAYMENT_CHARGEBACK_REQUESTED = 34,
        AUTHORIZATION_DEVICE_UPDATE_REQUEST_SMS_TOKEN_TO_SMS_TOKEN_APPROVED = 35,
        AUTHORIZATION_DEVICE_UPDATE_REQUEST_SMS_TOKEN_TO_SMS_TOKEN_REJECTED = 36,
        AUTHORIZATION_DEVICE_UPDATE_REQUEST_SMS_TOKEN_TO_MOBILE_APP_TOKEN_APPROVED = 37,
        AUTHORIZATION_DEVICE_UPDATE_REQUEST_SMS_TOKEN_TO_MOBILE_APP_TOKEN_REJECTED = 38,
        AUTHORIZATION_DEVICE_UPDATE_REQUEST_MOBILE_APP_TOKEN_TO_MOBILE_APP_TOKEN_APPROVED = 39,
        AUTHORIZATION_DEVICE_UPDATE_REQUEST_MOBILE_APP_TOKEN_TO_MOBILE_APP_TOKEN_REJECTED = 40,
        PIX_CLAIM_REQUESTED = 41,
        PIX_CLAIM_REQUEST_APPROVED = 42,
        PIX_CLAIM_REQUEST_REFUSED = 43,
        PIX_CLAIM_CANCELLED = 44,
        PIX_CLAIM_DONE = 45,
        PIX_ADDRESS_KEY_ACTIVATED = 46,
        PIX_ADDRESS_KEY_ACTIVATE_REFUSED = 47,
        PIX_ADDRESS_KEY_DELETED = 48,
        PIX_ADDRESS_KEY_DELETE_REFUSED = 49,
        PIX_CLAIM_APPROVED = 50,
        PIX_CLAIM_APPROVAL_REFUSED = 51,
        PIX_CLAIM_CANCELLATION_SENT = 52,
        PIX_CLAIM_CANCELLATION_REFUSED = 53,
        PIX_DEBIT_DONE = 54,
        PIX_DEBIT_REFUSED = 55,
        PIX_CREDIT_RECEIVED = 56,
        PIX_CREDIT_REFUND_DONE = 57,
        PIX_CREDIT_REFUND_REFUSED = 58,
        PIX_DEBIT_REFUND_RECEIVED = 59,
        GARMERO_CARD_TRANSACTION_PURCHASE_DEBIT = 60,
        GARMERO_CARD_TRANSACTION_WITHDRAWAL_DEBIT = 61,
        GARMERO_CARD_TRANSACTION_REFUND = 62,
        GARMERO_CARD_TRANSACTION_REFUND_CANCELLED = 63,
        USER_IMPERSONATION_REQUEST = 64,
        ACCOUNT_PENDING_REGISTER = 65,
        CRITICAL_ACTION_QUEUE_ALERT = 66,
        CRITICAL_ACTION_QUEUE_UNLOCK_ALERT = 67,
        CRITICAL_ACTION_UNLOCK_ALERT = 68,
        INSTALLMENT_CREATED = 69,
        INSTALLMENT_SPLIT_DEBIT = 70,
        PAYMENT_CREATED = 71,
        PAYMENT_DUNNING = 72,
        PAYMENT_OVERDUE = 73,
        PAYMENT_RECEIVED_PIX = 74,
        PAYMENT_SPLIT_DEBIT = 75,
        RECEIVABLE_ANTICIPATION_AVAILABLE = 76
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// Four key strings, a latest and a mandatory version code for each of Android and iOS. As
    /// consts they are compiled into callers.
    /// </summary>
    public static class FirebaseConfig
    {
        public const string LATEST_ANDROID_VERSION_CODE = "latest_android_version_code";
        public const string LATEST_IOS_VERSION_CODE = "latest_ios_version_code";
        public const string MANDATORY_ANDROID_VERSION_CODE = "mandatory_android_version_code";
        public const string MANDATORY_IOS_VERSION_CODE = "mandatory_ios_version_code";
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// Lets core code ask for platform, app version and main-thread dispatch without referencing a
    /// platform type. OnMainThread returns void, so the caller gets no completion signal from it.
    /// </summary>
    public interface IApplicationUtils
    {
        PlatformEnum GetPlatform();
        string GetApplicationVersion();
        void OnMainThread(System.Action action);
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// SessionId is get-only, so callers can read but not assign it through this interface.
    /// </summary>
    public interface IClearSaleUtils
    {
        string SessionId { get; }
        void SetApp(string appId);
        void GenerateSessionId();
        void Send();
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// Init takes an id and an email. Log and RecordException return nothing, so callers get no
    /// confirmation back.
    /// </summary>
    public interface ICrashlyticsUtils
    {
        void Init(string id, string email);
        void Log(string message);
        void RecordException(System.Exception e);
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// GetRemoteConfigValue is generic, so the caller picks T and the implementation must turn the
    /// stored value into that type.
    /// </summary>
    public interface IFirebaseUtils
    {
        void LogEvent(string eventName, Map parameters);
        void SetUserId(string id);
        void SetUserProperty(string user, string property);
        void ConfigureRemoteSettings();
        T GetRemoteConfigValue<T>(string key);
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// Tokens and push payloads are typed as object, so core code needs no reference to the native
    /// types. IsIntercomPushNotification lets a caller test a payload's kind with a bool result.
    /// </summary>
    public interface IIntercomUtils
    {
        int UnreadConversationCount { get; }
        void Initialize(string key, string projectId);
        void RegisterCustomer(string id, string email);
        void RegisterUnidentifiedUser();
        void Show();
        void Logout();
        void SetNotificationToken(object token);
        bool IsIntercomPushNotification(object nativeDictionary);
        void HandlePushNotification(object nativeDictionary);
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// GetDeviceIds returns a list, so a device can report several ids or none.
    /// </summary>
    public interface IPhoneUtils
    {
        string GetDeviceModelWithDetails();
        System.Collections.Generic.List<string> GetDeviceIds();
        string GetDeviceModel();
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// Both members default container to null, so callers may omit it; what null selects is left to
    /// the implementation.
    /// </summary>
    public interface IUserSettings
    {
        string DumpSettings(string container = null);
        System.Collections.Generic.List<string> GetAllKeys(string container = null);
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// RG is 0 and the default document type.
    /// </summary>
    public enum IdentificationDocumentType
    {
        RG = 0,
        CNH = 1,
        PASSPORT = 2
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// MONTHLY is 0, so an unset interest period reads as monthly, not daily.
    /// </summary>
    public enum InterestPeriod
    {
        MONTHLY = 0,
        DAILY = 1
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// ON_PAYMENT_CREATION is 0 and the default.
    /// </summary>
    public enum InvoiceCreationPeriodEnum
    {
        ON_PAYMENT_CREATION = 0,
        BEFORE_PAYMENT_DUE_DATE = 1,
        ON_PAYMENT_CONFIRMATION = 2,
        ON_DUE_DATE_MONTH = 3,
        ON_NEXT_MONTH = 4,
        ON_CUSTOM_DATE = 5
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// NONE is 0; IBPT, CUSTOM and SERVICE_CODE are single choices, not combinable flags.
    /// </summary>
    public enum InvoiceEstimatedTaxesTypeEnum
    {
        NONE = 0,
        IBPT = 1,
        CUSTOM = 2,
        SERVICE_CODE = 3
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// EMAIL is 0 and the default.
    /// </summary>
    public enum LoginRegisterMethodEnum
    {
        EMAIL = 0,
        FACEBOOK = 1,
        GOOGLE = 2,
        EXTERNAL_ONBOARDING = 3
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// UNKNOWN is 0, so an unset type reads as unknown rather than SMS.
    /// </summary>
    public enum MfaType
    {
        UNKNOWN = 0,
        SMS = 1,
        TOTP = 2
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// NONE is 8, so default(Module) is ADMIN; an unset module field reads as ADMIN, not NONE.
    /// </summary>
    public enum Module
    {
        ADMIN = 0,
        CONFIG = 1,
        FINANCIAL = 2,
        COMMERCIAL = 3,
        CRITICAL_ACTION = 4,
        CRITICAL_ACTION_CONFIG = 5,
        AUTHORIZATION_DEVICE = 6,
        INVOICE = 7,
        NONE = 8
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// NONE sits at 14 with MANUAL (15) and POSTAL (16) after it. So default(NotificationEventEnum)
    /// is CUSTOMER_CREATED, and a check like value &lt; NONE misses the last two events.
    /// </summary>
    public enum NotificationEventEnum
    {
        CUSTOMER_CREATED = 0,
        CUSTOMER_PAYMENT_RECEIVED = 1,
        CUSTOMER_PAYMENT_OVERDUE = 2,
        PAYMENT_CREATED = 3,
        PAYMENT_UPDATED = 4,
        PAYMENT_CONFIRMED = 5,
        PAYMENT_RECEIVED = 6,
        PAYMENT_OVERDUE = 7,
        PAYMENT_DELETED = 8,
        PAYMENT_RESTORED = 9,
        PAYMENT_DUEDATE_WARNING = 10,
        PAYMENT_REFUNDED = 11,
        SEND_LINHA_DIGITAVEL = 12,
        CREDIT_CARD_EXPIRED = 13,
        NONE = 14,
        MANUAL = 15,
        POSTAL = 16
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// NONE is 2, so default(NotificationReceiver) is CUSTOMER.
    /// </summary>
    public enum NotificationReceiver
    {
        CUSTOMER = 0,
        PROVIDER = 1,
        NONE = 2
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// NONE is 0; BEFORE, IMMEDIATELY and AFTER run 1 to 3.
    /// </summary>
    public enum NotificationScheduleEnum
    {
        NONE = 0,
        BEFORE = 1,
        IMMEDIATELY = 2,
        AFTER = 3
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// No NONE member; EMAIL at 0 is the default channel.
    /// </summary>
    public enum NotificationType
    {
        EMAIL = 0,
        SMS = 1,
        PHONE_CALL = 2
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// EDIT at 0 is the default. SEND_BY_POSTAL_SERVICE (9), CANCEL_SEND_BY_POSTAL_SERVICE (16) and
    /// RESEND_BY_POSTAL_SERVICE (19) are far apart, so related actions can't be found by range.
    /// </summary>
    public enum PaymentActionEnum
    {
        EDIT = 0,
        RESEND_NOTIFICATION = 1,
        DOWNLOAD_BANK_SLIP = 2,
        DELETE = 3,
        CONFIRM_RECEIVING_BY_CASH = 4,
        VIEW_INVOICE = 5,
        SHARE_INVOICE = 6,
        ANTICIPATE = 7,
        VIEW_TRANSACTION_RECEIPT = 8,
        SEND_BY_POSTAL_SERVICE = 9,
        UNDO_RECEIVED_IN_CASH = 10,
        REQUEST_DUNNING = 11,
        SHARE_TRANSACTION_RECEIPT = 12,
        REFUND = 13,
        PAY_BILLING_WITH_CREDIT_CARD = 14,
        CREATE_INVOICE = 15,
        CANCEL_SEND_BY_POSTAL_SERVICE = 16,
        RESTORE_DELETED_PAYMENT = 17,
        SYNC_INVOICE = 18,
        RESEND_BY_POSTAL_SERVICE = 19,
        DETAILS = 20,
        SEND_BY_POSTAL_SERVICE_WITH_COLLECTION_BOOK = 21,
        SHARE_INSTALLMENT_INFO = 22
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// INVOICE is 0 and the default; OTHER (6) closes the list.
    /// </summary>
    public enum PaymentDocumentType
    {
        INVOICE = 0,
        CONTRACT = 1,
        MEDIA = 2,
        DOCUMENT = 3,
        SPREADSHEET = 4,
        PROGRAM = 5,
        OTHER = 6
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// Single member CANCEL at 0, which is also default(PaymentDunningActionEnum).
    /// </summary>
    public enum PaymentDunningActionEnum
    {
        CANCEL = 0
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// PENDING is 0, so an unset document status reads as pending.
    /// </summary>
    public enum PaymentDunningDocumentStatus
    {
        PENDING = 0,
        APPROVED = 1,
        DENIED = 2
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// Constant names and values differ: DATE_FILTER holds "filterDate". Code that builds or reads
    /// these entries must use the value strings, and as consts they are copied into callers at
    /// compile time.
    /// </summary>
    public static class PaymentDunningFilterKeys
    {
        public const string DATE_FILTER = "filterDate";
        public const string REQUEST_START_DATE = "requestStartDate";
        public const string REQUEST_END_DATE = "requestEndDate";
        public const string STATUS = "status";
        public const string CUSTOMER_NAME_OR_EMAIL = "customerNameOrEmail";
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// Shares names with PaymentDunningStatusEnum at other numbers: PAID is 3 here and 8 there,
    /// DENIED is 6 here and 3 there. A cast between the two gives the wrong member.
    /// </summary>
    public enum PaymentDunningHistoryStatusEnum
    {
        NONE = 0,
        IN_NEGOTIATION = 1,
        NEGOTIATED = 2,
        PAID = 3,
        NEGOTIATION_FAIL = 4,
        AWAITING_REANALYSIS = 5,
        DENIED = 6
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// NONE is 0. Members from AWAITING_AUTHORIZATION (10) to QUEUED (16) are in alphabetical
    /// order, so numeric order there follows names, not any sequence of states. Compare statuses by
    /// member, not by value range.
    /// </summary>
    public enum PaymentDunningStatusEnum
    {
        NONE = 0,
        PENDING = 1,
        AWAITING_APPROVAL = 2,
        DENIED = 3,
        AWAITING_PARTNER_APPROVAL = 4,
        AWAITING_CANCELLATION = 5,
        PROCESSED = 6,
        PARTIALLY_PAID = 7,
        PAID = 8,
        CANCELLED = 9,
        AWAITING_AUTHORIZATION = 10,
        AWAITING_CREDIT_ANALYSIS_RETURN = 11,
        AWAITING_RISK_ANALYSIS = 12,
        AWAITING_START = 13,
        FAILED = 14,
        IN_ANALYSIS = 15,
        QUEUED = 16
    }
}
namespace Garmero.Core
{
    /// <summary>
    /// DEBT_RECOVERY_ASSISTANCE is 0 and the default type.
    /// </summary>
    public enum PaymentDunningType
    {
        DEBT_RECOVERY_ASSISTANCE = 0,
        CREDIT_BUREAU = 1
    }
}
