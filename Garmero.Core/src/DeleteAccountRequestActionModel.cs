/*
 * Represents one requirement shown on the account-deletion screen, either pending with a
 * requirement type or done with a caller-supplied title. The Pending and Done factories set Status
 * and either Type or the stored title. GetTitle returns the stored title for done items and
 * otherwise maps Type to a fixed Portuguese requirement text. GetSubtitle maps Type to guidance
 * text carrying inline link markup. Types not listed yield an empty string from both methods.
 */
namespace Garmero.Core
{
    public class DeleteAccountRequestActionModel
    {
        /// <summary>
        /// Set only by Done; GetTitle reads it only when Status is DONE, so it stays null for
        /// pending items.
        /// </summary>
        private string mDoneTitle;

        public StatusEnum Status { get; set; }

        public DeleteAccountRequestedActionType Type { get; set; }

        public static DeleteAccountRequestActionModel Pending(DeleteAccountRequestedActionType type)
        {
            return new DeleteAccountRequestActionModel() { Status = StatusEnum.PENDING, Type = type };
        }

        public static DeleteAccountRequestActionModel Done(string title)
        {
            // Type is not assigned here, so on a done item GetSubtitle returns whatever text the
            // default Type value maps to.
            return new DeleteAccountRequestActionModel() { Status = StatusEnum.DONE, mDoneTitle = title };
        }

        public string GetTitle()
        {
            // The done check runs first, so a done item's title takes precedence over any Type.
            if (Status == StatusEnum.DONE)
            {
                return mDoneTitle;
            }

            if (Type == DeleteAccountRequestedActionType.BALANCE_ABOVE_LIMIT)
            {
                // The limit is read from SharedUserConfig each time GetTitle runs, so the text
                // follows the current configured value.
                return "Não possuir saldo maior que " + ValueFormat.FormatWithCurrencySymbol(SharedUserConfig.AccountCancellationMaxBalance, false);
            }
            else if (Type == DeleteAccountRequestedActionType.BALANCE_BELOW_LIMIT)
            {
                return "Não possuir saldo menor que zero";
            }
            else if (Type == DeleteAccountRequestedActionType.CONFIRMED_OR_RISK_ANALISYS_PAYMENTS)
            {
                return "Não possuir cobranças confirmadas ou com pagamento em análise";
            }
            else if (Type == DeleteAccountRequestedActionType.CHARGEBACK_PAYMENTS)
            {
                return "Não possuir cobranças em processo de estorno";
            }
            else if (Type == DeleteAccountRequestedActionType.SCHEDULED_ANTICIPATIONS)
            {
                return "Não possuir cobranças em processo de antecipação";
            }
            else if (Type == DeleteAccountRequestedActionType.DUNNING_PAYMENTS)
            {
                return "Não possuir cobranças em processo de recuperação";
            }
            else if (Type == DeleteAccountRequestedActionType.PENDING_OR_PROCESSED_TRANSFERS)
            {
                return "Não possuir transferências pendentes ou em processamento";
            }
            else if (Type == DeleteAccountRequestedActionType.PENDING_BILLS)
            {
                return "Não possuir pagamentos agendados";
            }
            else if (Type == DeleteAccountRequestedActionType.PENDING_GARMERO_CARD_RECHARGES)
            {
                return "Não possuir recargas agendadas para o cartão Garmero";
            }
            else if (Type == DeleteAccountRequestedActionType.PENDING_OR_SYNC_INVOICES)
            {
                return "Não possuir notas fiscais em processo de emissão";
            }
            else if (Type == DeleteAccountRequestedActionType.PENDING_OR_AWAITING_CRITICAL_ACTION_AUTHORIZATION)
            {
                return "Não possuir eventos críticos pendentes";
            }

            // Reached for any Type without a mapping above.
            return string.Empty;
        }

        /// <summary>
        /// Unlike GetTitle, this ignores Status and depends only on Type.
        /// </summary>
        public string GetSubtitle()
        {
            if (Type == DeleteAccountRequestedActionType.BALANCE_ABOVE_LIMIT)
            {
                // Link spans use paired tokens: "~color-LINK!" and "~underline!" open them, and
                // "!underline~" and "!color~" close them in reverse order. When editing the text,
                // keep each pair balanced so the renderer can parse it.
                return "Você pode solicitar o saque do seu saldo acessando a ~color-LINK!~underline!Área de Transferências.!underline~!color~";
            }
            else if (Type == DeleteAccountRequestedActionType.BALANCE_BELOW_LIMIT)
            {
                return "Você poderá excluir a sua conta assim que o cadastro for regularizado. Entre em contato com seu ~color-LINK!~underline!gerente de conta.!underline~!color~";
            }
            else if (Type == DeleteAccountRequestedActionType.CONFIRMED_OR_RISK_ANALISYS_PAYMENTS)
            {
                return "Você poderá excluir a sua conta assim que o pagamento for efetivado e transferido para sua conta bancária. Para consultar a data de efetivação, acesse a ~color-LINK!~underline!Área de Transferências.!underline~!color~";
            }
            else if (Type == DeleteAccountRequestedActionType.CHARGEBACK_PAYMENTS)
            {
                return "Você poderá excluir a sua conta assim que o processo for concluído. Em caso de dúvidas, entre em contato com seu ~color-LINK!~underline!gerente de conta.!underline~!color~";
            }
            else if (Type == DeleteAccountRequestedActionType.SCHEDULED_ANTICIPATIONS)
            {
                return "Você pode aguardar o processo de análise ou cancelar a solicitação de antecipação acessando a ~color-LINK!~underline!Área de Antecipações.!underline~!color~";
            }
            else if (Type == DeleteAccountRequestedActionType.DUNNING_PAYMENTS)
            {
                // The 20,00% figure is fixed in the text and is not read from configuration.
                return "Para excluir a sua conta, você deve aguardar o fim da recuperação ou solicitar o cancelamento entrando em contato com seu ~color-LINK!~underline!gerente de conta.!underline~!color~ Em caso de cancelamento, é necessário possuir saldo para pagamento de 20,00% do valor total da cobrança.";
            }
            else if (Type == DeleteAccountRequestedActionType.PENDING_OR_PROCESSED_TRANSFERS)
            {
                return "Você poderá excluir a sua conta assim que a transferência bancária for efetivada. Para consultar a data de efetivação, acesse a ~color-LINK!~underline!Área de Transferências.!underline~!color~";
            }
            else if (Type == DeleteAccountRequestedActionType.PENDING_BILLS)
            {
                return "Você poderá excluir a sua conta assim que o pagamento for realizado. Para consultar a data de pagamento, acesse a ~color-LINK!~underline!Área de Pague Contas.!underline~!color~";
            }
            else if (Type == DeleteAccountRequestedActionType.PENDING_GARMERO_CARD_RECHARGES)
            {
                return "Você poderá excluir a sua conta assim que a recarga for efetivada. Para consultar a data de efetivação, acesse a ~color-LINK!~underline!Área de Cartão.!underline~!color~";
            }
            else if (Type == DeleteAccountRequestedActionType.PENDING_OR_SYNC_INVOICES)
            {
                return "Para excluir a sua conta, você deve aguardar a emissão das notas fiscais. Para acompanhar a emissão, acesse a ~color-LINK!~underline!Área de Notas Fiscais.!underline~!color~";
            }
            else if (Type == DeleteAccountRequestedActionType.PENDING_OR_AWAITING_CRITICAL_ACTION_AUTHORIZATION)
            {
                // Contains two separate link spans, each with its own balanced token pairs.
                return "Para excluir a sua conta, você deve verificar os eventos pendentes de autorização em ~color-LINK!~underline!Minha Conta -> Autenticação (Token SMS).!underline~!color~ Em caso de dúvidas, entre em contato com seu ~color-LINK!~underline!gerente de conta.!underline~!color~";
            }

            return string.Empty;
        }
    }
}
