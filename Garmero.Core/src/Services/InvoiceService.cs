
/*
 * Invoice helpers: the net value after retained taxes, whether to show that net value, and whether
 * fiscal info may be shown or created. The last two read shared module and account settings.
 * CanCreateFiscal asks for valid fiscal info on top of the same two conditions that
 * CanShowFiscalInfo checks.
 */
namespace Garmero.Core.Services
{
    public static class InvoiceService
    {
        /// <summary>
        /// Net value is the gross value minus the retained taxes computed by the taxes model. The
        /// ISS share, rounded up, is also subtracted, but only when ISS is retained and the invoice
        /// is not standalone. A null service model gives an ISS rate of zero.
        /// </summary>
        public static decimal CalculateNetValue(decimal value, bool isStandalone, CustomerInvoiceTaxesModel taxes, GenericInvoiceServiceModel serviceModel)
        {
            var issRetentionValue = default(decimal);

            if (taxes.RetainIss && !isStandalone)
            {
                issRetentionValue = DecimalUtils.CalculateValueFromPercentageWithRoundUp(value, serviceModel?.IssTax ?? decimal.Zero);
            }

            return value - taxes.CalculateTotalRetainedTaxesValue(value) - issRetentionValue;
        }

        /// <summary>
        /// The net value is shown when any tax checked by HasTaxes is non-zero, when ISS is
        /// retained, or when the invoice is standalone. It is hidden only when none of these hold.
        /// </summary>
        public static bool ShouldDisplayNetValue(CustomerInvoiceTaxesModel taxes, bool isStandalone)
        {
            if (HasTaxes(taxes))
            {
                return true;
            }

            if (taxes.RetainIss)
            {
                return true;
            }

            if (isStandalone)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true at the first non-zero rate among Cofins, Csll, Inss, Ir and Pis. ISS is not
        /// part of this check.
        /// </summary>
        public static bool HasTaxes(CustomerInvoiceTaxesModel taxes)
        {
            if (!DecimalUtils.IsZero(taxes.Cofins))
            {
                return true;
            }

            if (!DecimalUtils.IsZero(taxes.Csll))
            {
                return true;
            }

            if (!DecimalUtils.IsZero(taxes.Inss))
            {
                return true;
            }

            if (!DecimalUtils.IsZero(taxes.Ir))
            {
                return true;
            }

            if (!DecimalUtils.IsZero(taxes.Pis))
            {
                return true;
            }

            return false;
        }

        public static bool CanShowFiscalInfo()
        {
            if (!SharedModules.HasInvoice())
            {
                return false;
            }

            if (!UserSharedSettings.AccountConfig.CustomerFeature.Invoice)
            {
                return false;
            }

            return true;
        }

        public static bool CanCreateFiscal()
        {
            if (!SharedModules.HasInvoice())
            {
                return false;
            }

            if (!UserSharedSettings.AccountConfig.CustomerFeature.Invoice)
            {
                return false;
            }

            if (!UserSharedSettings.AccountConfig.InvoiceConfig.HasValidFiscalInfo)
            {
                return false;
            }

            return true;
        }
    }
}
