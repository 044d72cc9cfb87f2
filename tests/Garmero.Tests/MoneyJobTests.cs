// Jobs of "my money" anticipations and dunning (J22–J27) from the app's start: a logged user on the drawer.
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Xunit;

namespace Garmero.Tests
{
    /// <summary>
    /// Tests in the Core collection run one at a time rather than in parallel with each other, so
    /// each test can reinstall, reseed and log in to the one app without another test changing it
    /// in the middle.
    /// </summary>
    [Collection("Core")]
    public class MoneyJobTests
    {
        /// <summary>What the server holds for an account with R$ 1.500,00 and one approved bank account.</summary>
        const string Account = "\"api/v2/finance/getDetailedBalance\": {\"balance\": 1500}, "
            + "\"api/v2/bankAccountInfo\": [{\"bankAccountInfoId\": \"b1\", \"status\": \"APPROVED\", \"mainAccount\": true, \"name\": \"Ana Teste\", "
            + "\"cpfCnpj\": \"52998224725\", \"bank\": \"1\", \"agency\": \"1234\", \"account\": \"56789\", \"accountDigit\": \"0\", \"bankAccountType\": \"CONTA_CORRENTE\"}]";

        /// <summary>Two charges of the account the server can anticipate: a boleto and a card one.</summary>
        const string Payments = "\"api/v2/payment\": ["
            + "{\"id\": \"p1\", \"object\": \"payment\", \"value\": 300, \"netValue\": 295, \"billingType\": \"BOLETO\", \"status\": \"CONFIRMED\", "
            + "\"dueDate\": \"20/01/2027\", \"canAnticipate\": true, \"paymentDunningInfo\": {}, \"customer\": {\"id\": \"c1\", \"name\": \"João Lima\"}}, "
            + "{\"id\": \"p2\", \"object\": \"payment\", \"value\": 200, \"netValue\": 195, \"billingType\": \"CREDIT_CARD\", \"status\": \"CONFIRMED\", "
            + "\"dueDate\": \"25/01/2027\", \"paymentDunningInfo\": {}, \"customer\": {\"id\": \"c2\", \"name\": \"Carla Dias\"}}]";

        /// <summary>
        /// The fixture instance is shared across the collection, so every test here installs, seeds
        /// and logs in again before its own steps rather than relying on the state a previous test
        /// left.
        /// </summary>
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
            // The seed line below builds a single JSON object: Substring(1) drops the leading
            // brace of AccountConfig so its members join billPaymentEnabled inside
            // getAccountConfig, and the brace that closed AccountConfig then closes that member.
            // This means AccountConfig must begin with a brace, and records must be bare
            // comma-separated members without their own braces, as every caller passes.
            var email = app.SeedUser();
            // An account with bill payment on (the "Pagar contas" tab).
            app.Seed("{\"api/v2/account/getAccountConfig\": {\"billPaymentEnabled\": true, " + AppFixture.AccountConfig.Substring(1) + ", " + records + "}");
            // Every test in this class seeds the server before logging in and booting, so the
            // first screens already read the seeded records.
            await app.LogIn(email);
            app.Boot();
            // The drawer is reached by row index (13 here, 12, 11 and 7 in other tests), so any
            // reordering of the drawer means updating these indexes.
            return app.Run("menu home", "item nav_tab_list 13", "item subList " + tab);
        }

        /// <summary>An invoice on the device, for the steps that ask for a document.</summary>
        static string Document()
        {
            // The same temp path is overwritten on each call; the content is only a PDF header
            // line, which is enough for the attach steps.
            var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "nota-fiscal.pdf");
            System.IO.File.WriteAllText(path, "%PDF-1.4");
            return path;
        }

        /// <summary>
        /// Reads what the app has sent to a server path by casting the data member of the result to
        /// an array. The deleted filter is what lets J24 still find its cancelled bill and read its
        /// deleted flag.
        /// </summary>
        JsonArray Records(string path) =>
            (JsonArray)app.Server.Store.Get(path, new JsonObject { ["deleted"] = "true" }).Item2["data"];

        [Fact]
        public async Task J22_StatementListsTheAccountsTransactions()
        {
            // A single seeded transaction of 250 should appear on the statement as the
            // Brazilian-formatted R$ 250,00.
            var screen = await OpenMyMoney(0, "\"api/v2/financialTransaction\": [{\"value\": 250, \"type\": \"PAYMENT_RECEIVED\", "
                + "\"date\": \"10/12/2026\", \"description\": \"Cobrança recebida de João\"}]");

            Assert.Contains("Cobrança recebida de João", screen);
            Assert.Contains("R$ 250,00", screen);
            // The drawer's "Meu dinheiro" rows each show their own title.
            Assert.Matches("texto TextView \"Extrato\"[^\"]*texto TextView \"Transferências\"[^\"]*texto TextView \"Pagar contas\"", app.Run("menu home"));
        }

        [Fact]
        public async Task J23_TransferAboveTheBalanceIsRefusedAndOneWithinItReachesTheServerAndTheList()
        {
            // The balance of 1500 is what the typed values below are checked against, and
            // getSummary allowing the transfer keeps the refusal down to the balance alone.
            await OpenMyMoney(1, Account + ", \"api/v2/transfer/extraData\": {\"balance\": 1500}, "
                + "\"api/v2/transfer/getSummary\": {\"transferAllowed\": true, \"estimatedDaysInfo\": {\"listOfReason\": []}}");
            // The amount field takes digits as cents: 200000 becomes R$ 2.000,00, which is above
            // 1500, and 50000 becomes the 500.00 checked further on.
            app.Run("click existsAccountButton/bt", "type valueText 200000", "click btnContinue");
            Assert.Contains("maior que seu saldo", app.Screen);
            // Staying on the request screen shows the refused amount did not advance the flow.
            Assert.StartsWith("activity: TransferRequestActivity", app.Screen);

            // After the refusal dialog is dismissed, R$ 500,00 fits the balance and the request
            // goes through to the detail screen.
            app.Run("click positive", "type valueText 50000", "click btnContinue", "click btn_request");
            Assert.StartsWith("activity: TransferDetailActivity", app.Screen);
            // The payee's tax id stays out of the tracking log sent with alerts.
            Assert.DoesNotContain("52998224725", Garmero.Core.AppSharedSettings.UserActionTracking);
            // Single also proves that the refused attempt stored no transfer; only the 500.00 one
            // reached the server.
            var transfer = Assert.Single(Records("api/v2/transfer"));
            Assert.Equal("500.00", transfer["value"].ToString());
            // b1 is the only approved main account in the Account seed, so the request must name
            // it.
            Assert.Equal("b1", transfer["bankAccountInfoId"].ToString());

            // Back on the list, the new transfer's row with its bank account.
            var screen = app.Run("back");
            Assert.Contains("transferText TextView \"R$ 500,00\"", screen);
            // The row names the payee by the bank account's holder name from the Account seed.
            Assert.Contains("transferTextBankName TextView \"Ana Teste\"", screen);
        }

        [Fact]
        public async Task J23_ReceiptTurnedOffAfterGoingBackNotifiesNoOne()
        {
            // The bank list entry with id 1 matches the bank field of account b1 in the Account
            // seed.
            await OpenMyMoney(1, Account + ", \"api/v2/transfer/extraData\": {\"balance\": 1500}, "
                + "\"api/v2/transfer/getSummary\": {\"transferAllowed\": true, \"estimatedDaysInfo\": {\"listOfReason\": []}}, \"api/v2/bank\": [{\"id\": \"1\", \"code\": \"001\"}]");
            // Turning the receipt switch on makes the responsible person's phone and email part of
            // the request before continuing to the summary.
            app.Run("click existsAccountButton/bt", "type valueText 50000", "check sendReceiptSwitch", "type responsibleMobilePhoneText 11987654321",
                "type responsibleEmailText bia@exemplo.com.br", "click btnContinue");
            Assert.StartsWith("activity: TransferRequestSummaryActivity", app.Screen);

            // Going back and turning the switch off again must discard the earlier notification
            // choice before the request is sent.
            app.Run("back", "check sendReceiptSwitch", "click btnContinue", "click btn_request");
            // The stored transfer must have no notifyThirdPartyOnConfirmation value, whether the
            // member is absent or null.
            Assert.Null(Assert.Single(Records("api/v2/transfer"))["notifyThirdPartyOnConfirmation"]);
        }

        [Fact]
        public async Task J23_TransferWithNoApprovedBankAccountCannotContinue()
        {
            // There is no bank account and no transfer summary, so nothing should make the form
            // valid.
            await OpenMyMoney(1, "\"api/v2/finance/getDetailedBalance\": {\"balance\": 1500}, \"api/v2/bankAccountInfo\": [], \"api/v2/transfer/extraData\": {\"balance\": 1500}");
            // Draining errors first ensures that the later check sees only the errors raised by
            // these steps.
            Android.Host.Device.TakeErrors();
            // Typing a valid amount must still leave Continuar disabled while no approved bank
            // account exists.
            Assert.Contains("btnContinue Button \"Continuar\" (disabled)", app.Run("click existsAccountButton/bt", "type valueText 50000"));
            Assert.Empty(Android.Host.Device.TakeErrors());
        }

        [Fact]
        public async Task J24_BoletoTypedIsPaidThenCancelled()
        {
            const string Code = "00191234546789012345767890123457199990000012050";
            // The simulation echoes the same typed code back with its value and dates, and
            // bill/new answers as pending and cancellable, which the delete step below depends on.
            await OpenMyMoney(2, "\"api/v2/bill/extraData\": {\"balance\": 1500}, \"api/v2/bill/new\": {\"status\": \"PENDING\", \"canBeCancelled\": true}, "
                + "\"api/v2/bill/simulate\": {\"bankSlipInfo\": {\"identificationField\": \"" + Code + "\", \"dueDate\": \"20/12/2026\", \"value\": 120.5}, "
                + "\"scheduleDate\": \"14/12/2026\", \"minimumScheduleDate\": \"14/12/2026\"}");
            // The steps are: open manual entry, type the code, proceed, then confirm the dialog.
            app.Run("click writeButton/bt", "type bpcEt_LinhaDigitavel " + Code, "click bpcBt_Proceed", "click positive");
            Assert.StartsWith("activity: BillDetailActivity", app.Screen);
            Assert.Contains("Agendado", app.Screen);

            // The delete action is allowed only because the seeded bill reports canBeCancelled.
            Assert.Contains("Pagamento cancelado com sucesso", app.Run("menu actionDelete", "click positive"));
            // The pay screen closed once the bill was scheduled: the cancelled bill's detail gives way to the list.
            Assert.StartsWith("activity: NavigationActivity", app.Screen);
            var bill = Assert.Single(Records("api/v2/bill"));
            Assert.Equal(Code, bill["linhaDigitavel"].ToString());
            // The cancelled bill is kept in the store with deleted set, rather than removed from
            // it.
            Assert.Equal("true", bill["deleted"].ToString());
        }

        [Fact]
        public async Task J25_BatchAnticipationSendsEachChargeWithItsDocument()
        {
            app.Install();
            var email = app.SeedUser();
            // The available balances add up: 200 on card plus 300 on boleto gives the total of
            // 500.
            app.Seed("{\"api/v3/receivableAnticipation/getBatchAnticipationInfo\": {\"canAnticipate\": true, \"canAnticipateBoleto\": true, \"hasCreatedPayments\": true, "
                + "\"totalBalanceAvailable\": 500, \"creditCardBalanceAvailable\": 200, \"boletoBalanceAvailable\": 300, \"boletoLimitAvailable\": 300}, " + Payments + ", "
                // What the server finds among the account's charges for the value asked.
                + "\"api/v3/receivableAnticipation/listPaymentsAndInstallmentsAvailableForAnticipation\": {\"totalSize\": 2, \"totalValue\": 500, \"totalFee\": 15, \"totalNetValue\": 485, \"items\": ["
                + "{\"payment\": \"p1\", \"value\": 300, \"dueDate\": \"20/01/2027\", \"billingType\": \"BOLETO\", \"customerName\": \"João Lima\"}, "
                + "{\"payment\": \"p2\", \"value\": 200, \"dueDate\": \"25/01/2027\", \"billingType\": \"CREDIT_CARD\", \"customerName\": \"Carla Dias\"}]}}");
            await app.LogIn(email);
            app.Boot();

            // The boleto charge needs its invoice before the summary.
            var screen = app.Run("menu home", "item nav_tab_list 12", "click mRequestAnticipationButton", "click buttonSearchPayments", "item anticipatedItemsList 0",
                "click addAttachmentView", "file " + Document(), "click button_advance", "click nextButton");
            Assert.StartsWith("activity: BatchAnticipationSummaryActivity", screen);
            // The net value shown is the seeded totalValue minus totalFee: 500 - 15 = 485.
            Assert.Contains("\"R$ 485,00\"", screen);

            Assert.Contains("Antecipações solicitadas", app.Run("click executeButton"));
            // Going back from the result screen shows the success message.
            Assert.Contains("Suas antecipações foram solicitadas com sucesso", app.Run("click backButton"));
            var sent = Records("api/v2/receivableAnticipation/request");
            // Exactly one file was uploaded, and its id is the one that must travel with the
            // boleto charge.
            var file = Assert.Single(Records("api/v2/temporaryFile"))["id"].ToString();
            // Both charges are sent, in this order: the card charge p2 first with an empty file
            // list, then the boleto p1 carrying the uploaded file id.
            Assert.Equal("p2 [] p1 [\"" + file + "\"]", string.Join(" ", sent.Select(r => r["payment"]["id"] + " " + r["temporaryFileIdList"].ToJsonString())));
        }

        [Fact]
        public async Task J26_ChargeIsAnticipatedWithItsDocumentAndTheContractSigned()
        {
            app.Install();
            var email = app.SeedUser();
            // The simulation says documents are required, and request/new returns a status
            // awaiting contract agreement along with the terms text that the contract screen must
            // show.
            app.Seed("{" + Payments + ", \"api/v2/receivableAnticipation/simulate\": {\"value\": 300, \"fee\": 9, \"netValue\": 291, \"anticipationDays\": 30, "
                + "\"dueDate\": \"20/01/2027\", \"status\": \"PENDING\", \"isDocumentationRequired\": true}, "
                + "\"api/v2/receivableAnticipation/request/new\": {\"status\": \"AWAITING_CONTRACT_AGREEMENT\", \"terms\": \"Contrato de cessão de recebíveis\"}, "
                + "\"api/v2/receivableAnticipation/agree/new\": {\"status\": \"PENDING\"}, "
                + "\"api/v3/receivableAnticipation/getBatchAnticipationInfo\": {\"canAnticipate\": true, \"hasAlreadyAnticipated\": true, \"hasCreatedPayments\": true}}");
            await app.LogIn(email);
            app.Boot();

            // The charge's action "antecipar", its invoice, then the contract.
            var screen = app.Run("menu home", "item nav_tab_list 7", "item subList 0", "item paymentRecyclerView 0", "click fabMenu", "item fabMenu 3");
            // Item 3 of the floating action menu is the anticipation action for the first charge
            // in the list.
            Assert.StartsWith("activity: AnticipationRequestActivity", screen);
            // The steps are: attach the invoice, advance, confirm the dialog, then advance again
            // to the contract.
            app.Run("click addAttachmentView", "file " + Document(), "click button_advance", "click positive", "click button_advance");
            Assert.Contains("Contrato de cessão de recebíveis", app.Run("check AcceptAdditiveTermCheckBox"));
            // Accepting the contract leads to the anticipation's view, which shows the PENDING
            // status from agree/new as Pendente.
            screen = app.Run("click ContractActivityButtonText");
            Assert.StartsWith("activity: AnticipationViewActivity", screen);
            Assert.Contains("\"Pendente\"", screen);

            var sent = Assert.Single(Records("api/v2/receivableAnticipation/request"));
            // The single request names charge p1, carries the one uploaded file, and holds the
            // agree action.
            Assert.Equal("p1 [\"" + Assert.Single(Records("api/v2/temporaryFile"))["id"] + "\"] [\"agree\"]",
                sent["payment"]["id"] + " " + sent["temporaryFileIdList"].ToJsonString() + " " + sent["actions"].ToJsonString());
            // The new anticipation is in the list.
            Assert.Contains("AnticipationStatusText TextView \"Pendente\"", app.Run("back", "back", "back", "menu home", "item nav_tab_list 12"));
        }

        [Fact]
        public async Task J26_AnticipationIsFollowedFromTheListAndCancelled()
        {
            app.Install();
            var email = app.SeedUser();
            // The listed anticipation a1 has value 300 and fee 10, which is why the view must show
            // the net value of R$ 290,00.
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

            // Options-menu item 1 cancels the anticipation, and the CANCELLED answer from
            // cancelScheduled/new turns into both the message and the Cancelada status.
            screen = app.Run("menu 1");
            Assert.Contains("Antecipação cancelada", screen);
            Assert.Contains("Cancelada", screen);
        }

        [Fact]
        public async Task J27_DunningIsRequestedWithItsDocumentThenFollowedFromTheListAndCancelled()
        {
            app.Install();
            var email = app.SeedUser();
            // The account config is edited as a JSON node here rather than spliced as a string, so
            // that the dunning settings become a real member of it.
            var config = JsonNode.Parse(AppFixture.AccountConfig).AsObject();
            // The account's dunning: the credit bureau's fee, and documents asked with each request.
            config["paymentDunningConfig"] = JsonNode.Parse("{\"shouldRequestDocumentation\": true, \"typeFeeList\": [{\"type\": \"CREDIT_BUREAU\", \"feeValue\": 9.99}]}");
            // The config is seeded on its own, before the records that follow.
            app.Seed(new JsonObject { ["api/v2/account/getAccountConfig"] = config }.ToJsonString());
            // The seeded d1 shares the api/v2/paymentDunning path with the request made later, and
            // the simulated net value is 300 - 9.99 = 290.01, using the same fee as the config's
            // CREDIT_BUREAU entry.
            app.Seed("{" + Payments + ", \"api/v2/myAccount\": {\"personType\": \"JURIDICA\"}, \"api/v2/paymentDunning\": [{\"id\": \"d1\", \"dunningNumber\": \"1001\", "
                + "\"type\": \"CREDIT_BUREAU\", \"status\": \"AWAITING_APPROVAL\", \"canBeCancelled\": true, \"value\": 400, \"netValue\": 380, \"documents\": [], "
                + "\"payment\": {\"customer\": {\"name\": \"Carla Dias\"}, \"value\": 400}}], "
                + "\"api/v2/paymentDunning/new\": {\"status\": \"AWAITING_APPROVAL\", \"canBeCancelled\": true, \"documents\": []}, "
                + "\"api/v2/paymentDunning/paymentsAvailableForDunning\": [{\"payment\": \"p1\", \"value\": 300, \"status\": \"OVERDUE\", \"billingType\": \"BOLETO\", "
                + "\"dueDate\": \"01/11/2026\", \"customer\": \"c1\", \"customerName\": \"João Lima\"}], "
                + "\"api/v2/paymentDunning/getLatestCustomerInfo\": {\"name\": \"João Lima\", \"cpfCnpj\": \"52998224725\", \"primaryPhone\": \"11987654321\", \"postalCode\": \"01310100\", "
                + "\"address\": \"Avenida Paulista\", \"addressNumber\": \"1000\", \"province\": \"Bela Vista\", \"city\": {\"id\": \"3550308\", \"name\": \"São Paulo\", \"state\": \"SP\"}}, "
                + "\"api/v2/paymentDunning/simulate\": {\"value\": 300, \"feeValue\": 9.99, \"netValue\": 290.01, \"startDate\": \"16/12/2026\", \"terms\": \"Aditivo do serviço de negativação\"}}");
            await app.LogIn(email);
            app.Boot();

            // The overdue charge, its payer as last given, a document (the sheet's "Escolher arquivo"), the summary, the agreement.
            var screen = app.Run("menu home", "item nav_tab_list 11", "click request_dunning_fab_button", "item recyclerView 0", "click advance_button",
                "click advance_button", "click advance_button", "click addAttachmentView", "item dialog 2", "file " + Document(), "click advance_button");
            Assert.StartsWith("activity: PaymentDunningRequestSummaryActivity", screen);
            // The net value from the simulation is shown formatted as R$ 290,01.
            Assert.Contains("\"R$ 290,01\"", screen);
            // The steps are: confirm the summary, advance, tick the agreement, activate, then read
            // the resulting screen.
            screen = app.Run("click primaryButton", "click advanceButton", "check agreementCheckBox", "click activateButton", "screen");
            Assert.StartsWith("activity: PaymentDunningViewActivity", screen);
            Assert.Contains("Negativação solicitada", screen);
            Assert.Contains("João Lima", screen);
            // The seeded d1 is under the same path as the request, so Single cannot be used; the
            // request sent by this test is taken as the last record.
            var sent = Records("api/v2/paymentDunning").Last();
            // The postal code comes from the payer's latest info, the type comes from the config's
            // fee list, and the file id is the one uploaded in this test.
            Assert.Equal("p1 CREDIT_BUREAU 01310100 [\"" + Assert.Single(Records("api/v2/temporaryFile"))["id"] + "\"]",
                $"{sent["payment"]["id"]} {sent["type"]} {sent["customerInfo"]["postalCode"]} {sent["temporaryFileIdList"].ToJsonString()}");

            // Back on the list, row 0 opens the seeded d1, whose payer is Carla Dias.
            screen = app.Run("back", "item recycler_view 0");
            Assert.StartsWith("activity: PaymentDunningViewActivity", screen);
            Assert.Contains("Carla Dias", screen);

            // Options-menu item 0 asks to cancel, and the dialog confirms it.
            Assert.Contains("Cancelamento da recuperação realizada com sucesso.", app.Run("menu 0", "click positive"));
            // The cancel is checked on the stored d1 record itself, by looking for a cancel entry
            // in its actions.
            Assert.Contains("cancel", app.Server.Store.Get("api/v2/paymentDunning/d1", new JsonObject()).Item2["actions"].ToJsonString());
        }
    }
}
