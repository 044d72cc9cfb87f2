/*
 * Builds Portuguese texts for transfers: credit-date labels, fee reasons and fee notices. It also
 * validates a requested amount against the minimum and the balance. All of these read the account
 * config from UserSharedSettings.
 */
using Garmero.Core.Models;

namespace Garmero.Core;

public static class TransferService
{
    /// <summary>
    /// The date comes from summaryModel.Date, and the relative label from EstimatedDaysForDebit.
    /// For example, 0 gives "(Hoje)", 1 gives "(Amanhã)", and 3 gives "(Daqui a 3 dias)".
    /// </summary>
    public static string BuildEstimatedDaysForCreditText(TransferSummaryModel summaryModel)
    {
        var estimatedCreditDate = DateFormat.GetDateStringFormatted(summaryModel.Date);
        if (summaryModel.EstimatedDaysInfo.EstimatedDaysForDebit == 0) return estimatedCreditDate + " (Hoje)";
        if (summaryModel.EstimatedDaysInfo.EstimatedDaysForDebit == 1) return estimatedCreditDate + " (Amanhã)";
        return estimatedCreditDate + " (Daqui a " + summaryModel.EstimatedDaysInfo.EstimatedDaysForDebit + " dias)";
    }

    public static string BuildTransferFeeReasonText(TransferFeeReasonEnum feeReasonEnum)
    {
        // Reasons without their own arm get the generic "Taxa de transferência".
        return feeReasonEnum switch
        {
            TransferFeeReasonEnum.CUSTOMER_IS_NOT_BANK_ACCOUNT_OWNER => "Taxa para conta bancária com titularidade diferente",
            TransferFeeReasonEnum.NOT_MAIN_ACCOUNT => "Taxa de transferência para conta bancária secundária",
            TransferFeeReasonEnum.VALUE => "Taxa para transferência abaixo de " + ValueFormat.FormatWithCurrencySymbol(UserSharedSettings.AccountConfig.MinValueWithoutTransferFee, false),
            _ => "Taxa de transferência"
        };
    }

    /// <summary>
    /// The branches are tried in order. A zero fee gives an empty string. A fee charged on every
    /// transfer gives the flat notice. Otherwise the text names third-party accounts when bank
    /// account approval is not required, and secondary accounts when it is.
    /// </summary>
    public static string BuildFeeDebitInfoText()
    {
        if (UserSharedSettings.AccountConfig.FeeConfig.TransferFee == decimal.Zero) return string.Empty;

        if (UserSharedSettings.AccountConfig.FeeConfig.AlwaysChargeTransferFee)
            return "A cada transferência realizada será debitada uma taxa de " + ValueFormat.FormatWithCurrencySymbol(UserSharedSettings.AccountConfig.FeeConfig.TransferFee, false) + " da sua conta.";

        if (UserSharedSettings.AccountConfig.BankAccountInfoApprovalIsNotRequired)
            return "Para transferências com valor abaixo de " + ValueFormat.FormatWithCurrencySymbol(UserSharedSettings.AccountConfig.MinValueWithoutTransferFee, false) + " ou contas de terceiros, será debitado uma taxa de " + ValueFormat.FormatWithCurrencySymbol(UserSharedSettings.AccountConfig.FeeConfig.TransferFee, false) + " da sua conta.";

        return "Para transferências com valor abaixo de " + ValueFormat.FormatWithCurrencySymbol(UserSharedSettings.AccountConfig.MinValueWithoutTransferFee, false) + " ou contas secundárias, será debitado uma taxa de " + ValueFormat.FormatWithCurrencySymbol(UserSharedSettings.AccountConfig.FeeConfig.TransferFee, false) + " da sua conta.";
    }

    /// <summary>
    /// Returns true when the value is invalid and sets invalidReason. The minimum is checked first,
    /// so a value that is both too small and above the balance reports the minimum. Values equal to
    /// the minimum or to the balance pass, and then invalidReason is null.
    /// </summary>
    public static bool RequestedValueIsInvalid(decimal value, decimal accountBalance, out string invalidReason)
    {
        if (value < UserSharedSettings.AccountConfig.MinTransferValue)
        {
            invalidReason = "O valor mínimo para transferência é de " + ValueFormat.FormatWithCurrencySymbol(UserSharedSettings.AccountConfig.MinTransferValue, false);
            return true;
        }

        if (value > accountBalance)
        {
            invalidReason = "Este valor é maior que seu saldo que é de " + ValueFormat.FormatWithCurrencySymbol(accountBalance, false);
            return true;
        }

        invalidReason = null;
        return false;
    }
}
