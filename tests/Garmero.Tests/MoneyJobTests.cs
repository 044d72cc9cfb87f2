// Jobs of "my money" anticipations and dunning (J22–J24, J26, J27) from the app's start: a logged user on the drawer.
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Xunit;

namespace Garmero.Tests
{
    [Collection("Core")]
    public class MoneyJobTests
    {
        /// <summary>What the server holds for an account with R$ 1.500,00 and one approved bank account.</summary>
        const string Account = "\"api/v2/finance/getDetailedBalance\": {\"balance\": 1500}, "
            + "\"api/v2/bankAccountInfo\": [{\"bankAccountInfoId\": \"b1\", \"status\": \"APPROVED\", \"mainAccount\": true, \"name\": \"Ana Teste\", "
            + "\"cpfCnpj\": \"52998224725\", \"bank\": \"1\", \"agency\": \"1234\", \"account\": \"56789\", \"accountDigit\": \"0\", \"bankAccountType\": \"CONTA_CORRENTE\"}]";

        readonly AppFixture app;

        public MoneyJobTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// Boots a logged user whose server holds records (JSON members), opens "Meu dinheiro" in
        /// the drawer and its tab (0 statement, 1 transfers, 2 bills); returns the screen.
        /// </summary>
        async Task<string> OpenMyMoney(int tab, string records)
        {
            app.Install();
            var email = app.SeedUser();
            // An account with bill payment on (the "Pagar contas" tab).
            app.Seed("{\"api/v2/account/getAccountConfig\": {\"billPaymentEnabled\": true, " + AppFixture.AccountConfig.Substring(1) + ", " + records + "}");
            await app.LogIn(email);
            app.Boot();
            return app.Run("menu home", "item nav_tab_list 13", "item subList " + tab);
        }

        JsonArray Records(string path) =>
            (JsonArray)app.Server.Store.Get(path, new JsonObject { ["deleted"] = "true" }).Item2["data"];

        [Fact]
        public async Task J22_StatementListsTheAccountsTransactions()
        {
            var screen = await OpenMyMoney(0, "\"api/v2/financialTransaction\": [{\"value\": 250, \"type\": \"PAYMENT_RECEIVED\", "
                + "\"date\": \"10/12/2026\", \"description\": \"Cobrança recebida de João\"}]");

            Assert.Contains("Cobrança recebida de João", screen);
            Assert.Contains("R$ 250,00", screen);
        }

        [Fact]
        public async Task J23_TransferAboveTheBalanceIsRefusedAndOneWithinItReachesTheServer()
        {
            await OpenMyMoney(1, Account + ", \"api/v2/transfer/extraData\": {\"balance\": 1500}, "
                + "\"api/v2/transfer/getSummary\": {\"transferAllowed\": true, \"estimatedDaysInfo\": {\"listOfReason\": []}}");
            app.Run("click existsAccountButton/bt", "type valueText 200000", "click btnContinue");
            Assert.Contains("maior que seu saldo", app.Screen);
            Assert.StartsWith("activity: TransferRequestActivity", app.Screen);

            app.Run("click positive", "type valueText 50000", "click btnContinue", "click btn_request");
            Assert.StartsWith("activity: TransferDetailActivity", app.Screen);
            var transfer = Assert.Single(Records("api/v2/transfer"));
            Assert.Equal("500.00", transfer["value"].ToString());
            Assert.Equal("b1", transfer["bankAccountInfoId"].ToString());
        }

        [Fact]
        public async Task J24_BoletoTypedIsPaidThenCancelled()
        {
            const string Code = "00191234546789012345767890123457199990000012050";
            await OpenMyMoney(2, "\"api/v2/bill/extraData\": {\"balance\": 1500}, \"api/v2/bill/new\": {\"status\": \"PENDING\", \"canBeCancelled\": true}, "
                + "\"api/v2/bill/simulate\": {\"bankSlipInfo\": {\"identificationField\": \"" + Code + "\", \"dueDate\": \"20/12/2026\", \"value\": 120.5}, "
                + "\"scheduleDate\": \"14/12/2026\", \"minimumScheduleDate\": \"14/12/2026\"}");
            app.Run("click writeButton/bt", "type bpcEt_LinhaDigitavel " + Code, "click bpcBt_Proceed", "click positive");
            Assert.StartsWith("activity: BillDetailActivity", app.Screen);
            Assert.Contains("Agendado", app.Screen);

            Assert.Contains("Pagamento cancelado com sucesso", app.Run("menu actionDelete", "click positive"));
            var bill = Assert.Single(Records("api/v2/bill"));
            Assert.Equal(Code, bill["linhaDigitavel"].ToString());
            Assert.Equal("true", bill["deleted"].ToString());
        }

        [Fact]
        public async Task J26_AnticipationIsFollowedFromTheListAndCancelled()
        {
            app.Install();
            var email = app.SeedUser();
            app.Seed("{\"api/v3/receivableAnticipation/getBatchAnticipationInfo\": {\"canAnticipate\": true, \"hasAlreadyAnticipated\": true, \"hasCreatedPayments\": true}, "
                + "\"api/v2/receivableAnticipation/cancelScheduled/new\": {\"status\": \"CANCELLED\"}, "
                + "\"api/v2/receivableAnticipation/list\": [{\"id\": \"a1\", \"status\": \"PENDING_SCHEDULE\", \"value\": 300, \"fee\": 10, \"netValue\": 290, "
                + "\"payment\": {\"customer\": {\"name\": \"João Lima\"}, \"netValue\": 295, \"billingType\": \"CREDIT_CARD\"}}]}");
            await app.LogIn(email);
            app.Boot();
            var screen = app.Run("menu home", "item nav_tab_list 12", "item AnticipationFragmentListView 0");
            Assert.StartsWith("activity: AnticipationViewActivity", screen);
            Assert.Contains("João Lima", screen);
            Assert.Contains("R$ 290,00", screen);

            screen = app.Run("menu 1");
            Assert.Contains("Antecipação cancelada", screen);
            Assert.Contains("Cancelada", screen);
        }

        [Fact]
        public async Task J27_DunningIsFollowedFromTheListAndCancelled()
        {
            app.Install();
            var email = app.SeedUser();
            app.Seed("{\"api/v2/myAccount\": {\"personType\": \"JURIDICA\"}, \"api/v2/paymentDunning\": [{\"id\": \"d1\", \"dunningNumber\": \"1001\", "
                + "\"type\": \"CREDIT_BUREAU\", \"status\": \"AWAITING_APPROVAL\", \"canBeCancelled\": true, \"value\": 400, \"netValue\": 380, "
                + "\"payment\": {\"customer\": {\"name\": \"Carla Dias\"}, \"value\": 400}}]}");
            await app.LogIn(email);
            app.Boot();
            var screen = app.Run("menu home", "item nav_tab_list 11", "item recycler_view 0");
            Assert.StartsWith("activity: PaymentDunningViewActivity", screen);
            Assert.Contains("Carla Dias", screen);

            Assert.Contains("Cancelamento da recuperação realizada com sucesso.", app.Run("menu 0", "click positive"));
            Assert.Contains("cancel", app.Server.Store.Get("api/v2/paymentDunning/d1", new JsonObject()).Item2["actions"].ToJsonString());
        }
    }
}
