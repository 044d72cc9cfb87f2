/*
 * Holds the server's figures for the charge about to be created and derives screen choices from
 * them: the charge and receipt type strings become enums on each read, and the invoice titles
 * switch between single-invoice and per-invoice wording.
 */
using System.Collections.Generic;

namespace Garmero.Core
{
    /// <summary>
    /// The server's summary of the charge the wizard is about to create.
    /// </summary>
    public class WizardSummaryModel
    {
        public decimal Value { get; set; }
        public decimal Fee { get; set; }
        public decimal NetValue { get; set; }
        public decimal Subtotal { get; set; }
        public decimal InstallmentGrossValue { get; set; }
        public decimal NetValueWithAnticipation { get; set; }
        public decimal NetValueOfNextInstallments { get; set; }
        public decimal AnticipationFee { get; set; }
        public string AnticipationDisabledReason { get; set; }
        public decimal InvoiceFee { get; set; }
        public decimal PostalServiceFee { get; set; }
        public string PostalServiceEstimatedDeliveryDate { get; set; }
        public bool IsToSendByPostalService { get; set; }
        public string DefaultDescription { get; set; }
        public string ChargeType { get; set; }
        public string ReceiptType { get; set; }
        public WizardInvoiceSummaryModel Invoice { get; set; }
        public List<WizardSummaryNotification> Notifications { get; set; }
        public List<WizardSummaryNotification> PhoneCallNotifications { get; set; }

        /// <summary>
        /// Parsed from the ChargeType string on every access and never cached, so a changed
        /// ChargeType is seen at once.
        /// </summary>
        public ChargeTypeEnum ChargeTypeEnum => EnumUtils.GetEnum<ChargeTypeEnum>(ChargeType);

        public ReceiptType ReceiptTypeEnum => EnumUtils.GetEnum<ReceiptType>(ReceiptType);

        /// <summary>
        /// Depends only on Invoice being set; the invoice figures themselves are not checked.
        /// </summary>
        public bool HasInvoice => Invoice != null;

        public bool HasPhoneCallNotification()
        {
            // Only PhoneCallNotifications decides this; the plain Notifications list plays no
            // part.
            return !CollectionUtils.IsNullOrEmpty(PhoneCallNotifications);
        }

        public string GetInvoiceDetailTitle()
        {
            // Only DETACHED gets the single-invoice title; any other type, INSTALLMENT and
            // RECURRENT included, reads "Valor de cada nota fiscal".
            return ChargeTypeEnum == ChargeTypeEnum.DETACHED ? "Valor da nota fiscal" : "Valor de cada nota fiscal";
        }

        public string GetInvoiceRetainedTaxesTitle()
        {
            // Same split as the detail title: DETACHED alone drops the "em cada nota" wording.
            return ChargeTypeEnum == ChargeTypeEnum.DETACHED ? "Impostos retidos" : "Impostos retidos em cada nota";
        }
    }
}
