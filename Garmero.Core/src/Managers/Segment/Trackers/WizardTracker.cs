/*
 * Sends payment wizard events through the statically imported SegmentManager.Track: an open and a
 * submit event per wizard step, plus a submit error event. Submit events copy selected model
 * fields into a Dict, turning enums into their names and the due date into formatted text. The
 * notification and error events flatten whole models with CreateJsonProp.
 */
using Segment.Model;
using System;
using System.Collections.Generic;
using static Garmero.Core.Managers.Segment.SegmentManager;

namespace Garmero.Core.Managers.Segment.Trackers
{
    public class WizardTracker
    {
        public static void PaymentOpen(String openedFrom) =>
            Track("wizard__payment__open", SegmentManager.CreateProp("openedFrom", openedFrom));

        public static void PaymentSubmit(PaymentWizardModel paymentWizardModel, Boolean createInvoice)
        {
            var properties = new Dict();
            properties.Add("billingType", paymentWizardModel.BillingType.ToString());
            properties.Add("chargeType", paymentWizardModel.ChargeType.ToString());
            properties.Add("createInvoice", createInvoice);
            // The due date goes through DateFormat.GetDateFormatted, so it is sent as text rather
            // than as a date value.
            properties.Add("dueDate", DateFormat.GetDateFormatted(paymentWizardModel.DueDate));
            properties.Add("receiptType", paymentWizardModel.ReceiptType.ToString());
            properties.Add("value", paymentWizardModel.Value);
            Track("wizard__payment__submit", properties);
        }

        public static void InvoiceTaxInfoOpen() =>
            Track("wizard__invoice_tax_info__open", null);

        public static void InvoiceTaxInfoSubmit(WizardInvoiceModel wizardInvoiceModel)
        {
            var properties = new Dict();
            // Reads Taxes and Service without null checks, so both must be set on the model before
            // this event is tracked.
            properties.Add("cofinsPercent", wizardInvoiceModel.Taxes.Cofins);
            properties.Add("csllPercent", wizardInvoiceModel.Taxes.Csll);
            properties.Add("inssPercent", wizardInvoiceModel.Taxes.Inss);
            properties.Add("irPercent", wizardInvoiceModel.Taxes.Ir);
            properties.Add("pisPercent", wizardInvoiceModel.Taxes.Pis);
            properties.Add("retainIss", wizardInvoiceModel.Taxes.RetainIss);
            properties.Add("customerProductId", wizardInvoiceModel.Service.Id);
            properties.Add("defaultProduct", wizardInvoiceModel.Service.DefaultProduct);
            properties.Add("issTax", wizardInvoiceModel.Service.IssTax);
            properties.Add("municipalServiceDescription", wizardInvoiceModel.Service.MunicipalServiceDescription);
            properties.Add("municipalServiceExternalId", wizardInvoiceModel.Service.MunicipalServiceExternalId);
            properties.Add("name", wizardInvoiceModel.Service.Name);
            properties.Add("observations", wizardInvoiceModel.AdditionalObservations);
            Track("wizard__invoice_tax_info__submit", properties);
        }

        public static void SummaryOpen() =>
            Track("wizard__summary__open", null);

        public static void SummarySubmit(PaymentWizardModel paymentWizardModel)
        {
            var properties = new Dict();
            properties.Add("chargeType", paymentWizardModel.ChargeType.ToString());
            properties.Add("billingType", paymentWizardModel.BillingType.ToString());
            // Send types are joined with commas, so two entries A and B become the single string
            // A,B. An empty list gives an empty string.
            properties.Add("sendType", string.Join(",", paymentWizardModel.SendType));
            properties.Add("value", paymentWizardModel.Value);
            Track("wizard__summary__submit", properties);
        }

        public static void NotificationsOpen() =>
            Track("wizard__notifications__open", null);

        /// <summary>
        /// The whole notification list is flattened under the notification key.
        /// </summary>
        public static void NotificationsSubmit(List<WizardNotification> notificationModels) =>
            Track("wizard__notifications__submit", SegmentManager.CreateJsonProp("notification", notificationModels));

        public static void SubmitError(PaymentWizardModel paymentWizardModel, String errorMessage)
        {
            // The error event carries the entire wizard model under wizardData, with the error
            // message added under the shared error message key.
            var props = SegmentManager.CreateJsonProp("wizardData", paymentWizardModel);
            props.Add(AnalyticsParameters.errorMessage, errorMessage);
            Track("wizard__submit_response__error", props);
        }
    }
}
