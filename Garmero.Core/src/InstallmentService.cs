/*
 * Builds the Portuguese display strings for an installment plan.
 */
using System;
using Garmero.Core.Models;

namespace Garmero.Core;

public static class InstallmentService
{
    public static string BuildFullValueDescription(InstallmentModel installmentModel)
    {
        // Format: "<count> parcelas de <payment value> (<total value>)". Both amounts are
        // formatted by ValueFormat with the same false flag.
        return $"{installmentModel.InstallmentCount} parcelas de {ValueFormat.FormatWithCurrencySymbol(installmentModel.PaymentValue, false)} ({ValueFormat.FormatWithCurrencySymbol(installmentModel.Value, false)})";
    }

    public static string BuildInstallmentDescription(InstallmentModel installmentModel)
    {
        // Null and empty descriptions both fall back to "Sem descrição".
        if (!String.IsNullOrEmpty(installmentModel.Description))
        {
            return installmentModel.Description;
        }
        return "Sem descrição";
    }
}
