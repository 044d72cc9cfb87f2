/*
 * Builds the actions, fee text, agreement text and confirmation messages for payment dunning. The
 * type-based builders support only credit-bureau dunning types and throw ArgumentException for any
 * other. Fee amounts come from the shared user config's fee list, and the agreement and
 * type-selection texts embed that fee through GetDunningTypeFeeFormatted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garmero.Core.Extensions;
using Garmero.Core.Models;

namespace Garmero.Core;

public static class PaymentDunningService
{
    /// <summary>
    /// Extension method whose list holds at most CANCEL. An empty list means no action is offered.
    /// </summary>
    public static List<PaymentDunningActionEnum> BuildAllowedActions(this PaymentDunningModel dunningModel)
    {
        var paymentDunningActions = new List<PaymentDunningActionEnum>();
        if (dunningModel.CanBeCancelled)
        {
            paymentDunningActions.Add(PaymentDunningActionEnum.CANCEL);
        }

        return paymentDunningActions;
    }

    public static string GetDunningTypeFeeFormatted(PaymentDunningType dunningType)
    {
        // This list is read before the type check, so the shared dunning config must be loaded
        // even for a type that is about to be rejected.
        var dunningTypeFeeList = SharedUserConfig.PaymentDunningConfig.TypeFeeList;

        if (dunningType.IsCreditBureau())
        {
            // Takes the first fee entry of any credit-bureau type, not one that matches
            // dunningType exactly. If no entry matches, FirstOrDefault supplies the default fee
            // value, which is then formatted.
            return ValueFormat.FormatWithCurrencySymbol(dunningTypeFeeList.Where(typeFee => typeFee.TypeEnum.IsCreditBureau())
                .Select(typeFee => typeFee.FeeValue)
                .FirstOrDefault(), false);
        }

        throw new ArgumentException("Tipo de recuperação não suportada");
    }

    public static String BuildAgreementSubtitleMessage(PaymentDunningType dunningType)
    {
        if (dunningType.IsCreditBureau())
        {
            // The ~underline!…!underline~ and ~color-LINK!…!color~ markers wrap the link text.
            // Edits must keep each marker pair intact and correctly nested.
            return "Você está assinando o seguinte Aditivo aos ~underline!~color-LINK!Termos de Uso do Garmero!color~!underline~ para contratação do Serviço de Negativação de Devedores.";
        }

        throw new ArgumentException("Tipo de recuperação não suportada");
    }

    /// <summary>
    /// The first condition calls GetDunningTypeFeeFormatted, so building the list also depends on
    /// the fee config.
    /// </summary>
    public static List<string> BuildAgreementConditions(PaymentDunningType dunningType)
    {
        if (dunningType.IsCreditBureau())
        {
            return new List<string>
            {
                $"•  A taxa cobrada pelo serviço é de {GetDunningTypeFeeFormatted(dunningType)} e será descontada no momento em que você ativar a recuperação.",
                "•  O presente serviço consiste na solicitação de negativação de devedores no \"banco de dados\" do SERASA EXPERIAN.",
                "•  Após a solicitação de recuperação, a qual poderá ser aprovada ou não, ocorrerá o fluxo de negativação.",
                "•  É de sua responsabilidade o fornecimento das informações reais e atualizadas em relação às cobranças a serem encaminhados para negativação.",
                "•  É de sua responsabilidade solicitar ao Garmero, de imediato, a exclusão dos registros cujo os clientes, por qualquer motivo, não devam figurar na base de dados de inadimplentes."
            };
        }

        throw new ArgumentException("Tipo de recuperação não suportada");
    }

    public static string BuildTypeSelectionMessage(PaymentDunningType dunningType)
    {
        if (dunningType.IsCreditBureau())
        {
            return $"Através do Serasa Experian, o cliente será notificado com a fatura atualizada para o pagamento. A taxa para este tipo de recuperação é de {GetDunningTypeFeeFormatted(dunningType)}. Caso o cliente não efetue o pagamento da cobrança, seu CPF/CNPJ será negativado na Serasa.";
        }

        throw new ArgumentException("Tipo de recuperação não suportada");
    }

    /// <summary>
    /// The two fee paragraphs are mutually exclusive: the first needs a zero percentage and the
    /// second a non-zero one. Both need a non-zero fee value. For example, percentage 0 and value 5
    /// gives the fixed-fee text. Percentage 10 and value 5 gives the percentage text quoting both
    /// numbers. A zero value adds no paragraph at all.
    /// </summary>
    public static string BuildCancellationMessage(PaymentDunningModel dunningModel)
    {
        var message = "Tem certeza que deseja cancelar a recuperação? ";
        if (DecimalUtils.IsZero(dunningModel.CancellationFeePercentage) && !DecimalUtils.IsZero(dunningModel.CancellationFeeValue))
        {
            message += $"\n\nA utilização do serviço de recuperação possui uma taxa de ativação de ~bold!{ValueFormat.FormatWithCurrencySymbol(dunningModel.CancellationFeeValue, false)}!bold~ que ao confirmar o cancelamento será descontado de seu saldo Garmero.\n";
        }

        if (!DecimalUtils.IsZero(dunningModel.CancellationFeeValue) && !DecimalUtils.IsZero(dunningModel.CancellationFeePercentage))
        {
            message += $"\n\nA utilização do serviço de recuperação possui uma taxa de ativação de ~bold!{ValueFormat.FormatPercentage(dunningModel.CancellationFeePercentage, 2)}!bold~ sobre o valor da cobrança, ao confirmar o cancelamento será descontado o valor de ~bold!{ValueFormat.FormatWithCurrencySymbol(dunningModel.CancellationFeeValue, false)}!bold~ do seu saldo Garmero.\n";
        }
        // Without a fee paragraph, this sentence follows the question after its trailing space.
        // After a paragraph, it starts on a new line.
        message += "Esta ação não poderá ser desfeita.";
        return message;
    }
}
