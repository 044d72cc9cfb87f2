/*
 * Builds the JSON request bodies for invoice creation from a WizardInvoiceModel, and formats the
 * Portuguese user-facing texts about invoices. BuildInvoiceJObject is the entry point: it nests
 * the fiscal config, customer product and tax objects made by the other builders. Every key comes
 * from a new ApiGlobalParameters instance. The shouldUseRawTaxesParameters flag picks both the tax
 * key names and the key under which the tax object is nested, so one value drives both. The text
 * helpers read the invoice status, the clock and the configured effective date.
 */
using System;
using Newtonsoft.Json.Linq;

namespace Garmero.Core
{
    public static class CustomerInvoiceHelper
    {
        /// <summary>
        /// Fiscal configuration object. Whether to invoice once for all payments depends on the
        /// charge type, and the creation period is sent as the enum name string.
        /// </summary>
        public static JObject BuildFiscalConfigJObject(WizardInvoiceModel wizardInvoiceModel,
            ChargeTypeEnum chargeTypeEnum)
        {
            var parameters = new ApiGlobalParameters();

            return new JObject
            {
                {
                    parameters.invoiceOnceForAllPayments,
                    wizardInvoiceModel.ShouldInvoiceOnceForAllPayments(chargeTypeEnum)
                },
                { parameters.daysBeforeDueDate, wizardInvoiceModel.Config.DaysBeforeDueDate },
                { parameters.invoiceCreationPeriod, wizardInvoiceModel.Config.InvoiceCreationPeriodEnum.ToString() },
                { parameters.receivedOnly, wizardInvoiceModel.Config.OnlyReceivedPayments() },
                { parameters.invoiceFirstPaymentOnCreation, wizardInvoiceModel.Config.InvoiceFirstPaymentOnCreation },
                { parameters.updateRecurrentPaymentValues, wizardInvoiceModel.UpdatePayment },
                { parameters.observations, wizardInvoiceModel.AdditionalObservations }
            };
        }

        /// <summary>
        /// Starts with ISS retention, deductions and invoice value, then adds the five federal
        /// taxes and the service ISS rate under key names chosen by the flag.
        /// </summary>
        public static JObject BuildTaxInfoJObject(WizardInvoiceModel wizardInvoiceModel, bool shouldUseRawTaxesParameters = false)
        {
            var parameters = new ApiGlobalParameters();

            var taxInfoObject = new JObject
            {
                { parameters.retainIss, wizardInvoiceModel.Taxes.RetainIss },
                { parameters.deductions, wizardInvoiceModel.Deductions },
                { parameters.value, wizardInvoiceModel.InvoiceValue }
            };

            // Raw mode uses percent-suffixed keys and issTax, while the else branch sends the same
            // values under plain keys, so only the key names differ between modes.
            if (shouldUseRawTaxesParameters)
            {
                taxInfoObject.Add(parameters.cofinsPercent, wizardInvoiceModel.Taxes.Cofins);
                taxInfoObject.Add(parameters.csllPercent, wizardInvoiceModel.Taxes.Csll);
                taxInfoObject.Add(parameters.inssPercent, wizardInvoiceModel.Taxes.Inss);
                taxInfoObject.Add(parameters.irPercent, wizardInvoiceModel.Taxes.Ir);
                taxInfoObject.Add(parameters.pisPercent, wizardInvoiceModel.Taxes.Pis);
                taxInfoObject.Add(parameters.issTax, wizardInvoiceModel.Service.IssTax);
            }
            else
            {
                taxInfoObject.Add(parameters.cofins, wizardInvoiceModel.Taxes.Cofins);
                taxInfoObject.Add(parameters.csll, wizardInvoiceModel.Taxes.Csll);
                taxInfoObject.Add(parameters.inss, wizardInvoiceModel.Taxes.Inss);
                taxInfoObject.Add(parameters.ir, wizardInvoiceModel.Taxes.Ir);
                taxInfoObject.Add(parameters.pis, wizardInvoiceModel.Taxes.Pis);
                taxInfoObject.Add(parameters.iss, wizardInvoiceModel.Service.IssTax);
            }

            return taxInfoObject;
        }

        /// <summary>
        /// With no Service selected this returns an empty JObject rather than null, so the
        /// customerProduct key in BuildInvoiceJObject is always written.
        /// </summary>
        public static JObject BuildCustomerProductJObject(WizardInvoiceModel wizardInvoiceModel)
        {
            if (ObjectUtils.IsNull(wizardInvoiceModel.Service))
            {
                return new JObject();
            }

            var parameters = new ApiGlobalParameters();

            return new JObject
            {
                { parameters.id, wizardInvoiceModel.Service.Id },
                { parameters.name, wizardInvoiceModel.Service.Name },
                { parameters.municipalServiceExternalId, wizardInvoiceModel.Service.MunicipalServiceExternalId },
                { parameters.municipalServiceDescription, wizardInvoiceModel.Service.MunicipalServiceDescription },
                { parameters.issTax, wizardInvoiceModel.Service.IssTax },
                { parameters.defaultProduct, wizardInvoiceModel.Service.DefaultProduct }
            };
        }

        /// <summary>
        /// UpdatePayment and AdditionalObservations are written both at the top level and inside
        /// fiscalConfig, and deductions both at the top level and inside the tax object.
        /// </summary>
        public static JObject BuildInvoiceJObject(WizardInvoiceModel wizardInvoiceModel,
            ChargeTypeEnum chargeTypeEnum,
            bool shouldUseRawTaxesParameters = false)
        {
            var parameters = new ApiGlobalParameters();

            var invoiceModelObject = new JObject
            {
                { parameters.fiscalConfig, BuildFiscalConfigJObject(wizardInvoiceModel, chargeTypeEnum) },
                { parameters.updatePayment, wizardInvoiceModel.UpdatePayment },
                { parameters.observations, wizardInvoiceModel.AdditionalObservations },
                { parameters.deductions, wizardInvoiceModel.Deductions },
                { parameters.replacedInvoiceId, wizardInvoiceModel.Config.ReplacedInvoiceId },
                { parameters.customerProduct, BuildCustomerProductJObject(wizardInvoiceModel) }
            };

            var taxInfoJObject = BuildTaxInfoJObject(wizardInvoiceModel, shouldUseRawTaxesParameters);

            // Raw mode nests the tax object under taxInfo and the default mode nests it under
            // taxes. The same flag was passed to BuildTaxInfoJObject above, so key names and
            // nesting stay in step.
            if (shouldUseRawTaxesParameters)
            {
                invoiceModelObject.Add(parameters.taxInfo, taxInfoJObject);
            }
            else
            {
                invoiceModelObject.Add(parameters.taxes, taxInfoJObject);
            }

            return invoiceModelObject;
        }

        /// <summary>
        /// Reads paymentModel.InvoiceInfo.Status directly, so the payment must carry invoice info.
        /// The status phrase comes from GetInvoiceStatusTextFixed.
        /// </summary>
        public static string BuildEditWarningText(PaymentModel paymentModel, string statusTranslated)
        {
            return
                $"Essa cobrança possui uma nota fiscal {GetInvoiceStatusTextFixed(paymentModel.InvoiceInfo.Status, statusTranslated)}." +
                "\nAs alterações realizadas na cobrança NÃO serão atualizadas na nota fiscal.";
        }

        /// <summary>
        /// Checks the installment's own invoice first, then pending invoices on its payments, and
        /// returns an empty string when neither applies.
        /// </summary>
        public static string BuildEditWarningText(InstallmentModel installmentModel, string statusTranslated)
        {
            if (ObjectUtils.IsNotNull(installmentModel.InvoiceInfo))
            {
                return
                    $"Esse parcelamento possui uma nota fiscal {GetInvoiceStatusTextFixed(installmentModel.InvoiceInfo.Status, statusTranslated)}." +
                    "\nEssa nota fiscal NÃO será atualizada automaticamente.";
            }

            if (installmentModel.HasPaymentsWithPendingInvoices)
            {
                return
                    "Esse parcelamento possui parcelas com notas fiscais pendentes." +
                    "\nEssas notas fiscais NÃO serão atualizadas automaticamente.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Lowercases the translated status and adds the prefix "com" only for ERROR: ERROR with
        /// "Erro" gives "com erro", while any other status with "Emitida" gives "emitida".
        /// </summary>
        public static string GetInvoiceStatusTextFixed(this string status, string statusTranslated)
        {
            statusTranslated = statusTranslated.ToLower();

            return status == "ERROR"
                ? $"com {statusTranslated}"
                : statusTranslated;
        }

        /// <summary>
        /// Picks one of three messages. Between midnight and 6 AM, issuance waits until 6.
        /// Otherwise, an effective date of today means issuance in moments, and any other date is
        /// reported as scheduled. At exactly 00:00:00 the strict comparison fails, so the later
        /// checks decide.
        /// </summary>
        public static string GetStandaloneCreationSuccessText(CreateInvoiceModel createInvoiceModel)
        {
            if (DateTime.Now.TimeOfDay > new TimeSpan(0, 0, 0)
                && DateTime.Now.TimeOfDay < new TimeSpan(6, 0, 0))
            {
                return "A Nota Fiscal será emitida a partir das 6 horas da manhã devido ao horário de emissão";
            }

            if (DateFormat.IsToday(DateFormat.GetDateFromString(createInvoiceModel.WizardInvoiceModel.Config.EffectiveDate)))
            {
                return "A Nota Fiscal será emitida em instantes";
            }

            return
                $"A Nota Fiscal foi agendada para o dia {DateFormat.GetDateStringFormatted(createInvoiceModel.WizardInvoiceModel.Config.EffectiveDate)}";
        }
    }
}
