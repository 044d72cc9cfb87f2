/*
 * Enumerates tab identifiers whose integer values come only from their position, running from NONE
 * at 0 to TUTORIAL_INSTANT_PAYMENT at 41.
 */
namespace Garmero.Core
{
    /// <summary>
    /// NONE is 0, so a default-initialised tab id selects no tab.
    /// </summary>
    public enum SideBarTabId
    {
        NONE,
        DASHBOARD,
        CHARGE_NOW,
        WIZARD,
        PIX,
        CUSTOMER_AREA,
        CUSTOMER_INDEX,
        CREDIT_BUREAU_REPORT_INDEX,
        /// <summary>
        /// PAYMENTS is 8, and PAYMENT_DETACHED through PAYMENT_ALL follow at 9 to 12. Inserting an
        /// entry anywhere but the end shifts every later value.
        /// </summary>
        PAYMENTS,
        PAYMENT_DETACHED,
        PAYMENT_SUBSCRIPTION,
        PAYMENT_INSTALLMENT,
        PAYMENT_ALL,
        SUBSCRIPTION,
        MY_MONEY,
        INSTALLMENT,
        INFORMATIONS,
        INVOICE_CUSTOMIZATION,
        DOCUMENT,
        ANTICIPATION,
        CONFIGURATIONS,
        SEGUNDA_VIA,
        HELP_CENTER,
        LOGOUT,
        CHANGE_PASSWORD,
        CRITICAL_ACTION,
        BILL,
        TRANSFER,
        EXTRACT,
        COMMON_QUESTIONS,
        CARD,
        CUSTOMIZATION,
        REFERRAL,
        CREATE_CAMPAIGN,
        PAYMENT_CAMPAIGN,
        PAYMENT_DUNNING,
        CUSTOMER_INVOICE,
        DELETE_ACCOUNT,
        SYS_ADMIN,
        HOME,
        CHANGE_CARD_PASSWORD,
        TUTORIAL_INSTANT_PAYMENT
    }
}
