// Jobs of the prepaid card (J33–J37) from the app's start: a logged user opens the drawer's "Meu dinheiro", card tab.
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Xunit;

namespace Garmero.Tests
{
    /// <summary>
    /// Runs the prepaid card's jobs through the whole app. Each test resets the install, seeds a
    /// user and the server's records, logs in, boots, walks the screens with device commands, then
    /// checks the rendered screen text and what the server's store recorded. OpenCards puts the app
    /// on the card tab and OpenDisputeReport on a purchase's dispute step. Records reads back a
    /// store path's data array, such as a card's actions list, which grows with each block, token
    /// or activation call. Task.Delay pauses give asynchronous loads time to land before the screen
    /// is read.
    /// </summary>
    [Collection("Core")]
    public class CardJobTests
    {
        /// <summary>An active prepaid card with one purchase, as the server holds it.</summary>
        const string ActiveCard = "\"api/v2/garmeroCard\": [" + C1 + "], \"api/v2/garmeroCard/c1/syncWithExternalCard\": " + C1 + ", "
            + "\"api/v2/garmeroCard/c1/listStatements\": [{\"id\": \"t1\", \"date\": \"2026-12-10 10:00:00\", \"totalAmount\": 25.5, \"canRequestChargeback\": true, "
            + "\"establishment\": {\"name\": \"Padaria Central\"}}]";

        /// <summary>
        /// The active card. Its id c1 names the sync and statement paths in ActiveCard, and
        /// canBlock true lets J35 block it. ActiveCard uses this constant before its declaration,
        /// which constants allow.
        /// </summary>
        const string C1 = "{\"id\": \"c1\", \"status\": \"ACTIVE\", \"type\": \"ELO_PREPAID\", \"name\": \"Ana\", \"lastDigits\": \"4321\", "
            + "\"balance\": 50, \"canBlock\": true, \"holder\": {\"name\": \"Ana Teste\"}}";

        /// <summary>
        /// A card not yet activated (status NORMAL, canActivate true). J34 first types 9875 against
        /// its last digits 9876, then the right ones.
        /// </summary>
        const string C2 = "{\"id\": \"c2\", \"status\": \"NORMAL\", \"type\": \"ELO_PREPAID\", \"lastDigits\": \"9876\", \"canActivate\": true, \"holder\": {\"name\": \"Ana Teste\"}}";

        /// <summary>
        /// The Core collection's shared fixture, so device and server state carry over between
        /// tests until the next Install.
        /// </summary>
        readonly AppFixture app;

        public CardJobTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// Boots a logged user whose account allows the card and whose server holds records (JSON
        /// members), opens the drawer's "Meu dinheiro" on its card tab; returns the screen.
        /// </summary>
        async Task<string> OpenCards(string records)
        {
            // Starts from an empty server and device, so records left by earlier tests in the
            // collection don't leak in.
            app.Install();
            var email = app.SeedUser();
            // Seeds the account config again with eloCardEnabled in place of garmeroCardDisabled,
            // and marks the account's SMS token device active, which activation and unblocking ask
            // a code of. The caller's records are spliced in after a comma as further members, so
            // they must hold at least one member: an empty string leaves a trailing comma that
            // JsonNode.Parse rejects.
            app.Seed("{\"api/v2/account/getAccountConfig\": " + AppFixture.AccountConfig.Replace("\"garmeroCardDisabled\": true", "\"eloCardEnabled\": true")
                + ", \"api/v2/garmeroCard/extraData\": {\"isAuthorizationDeviceActiveAndUnlocked\": true, \"canUseGarmeroCard\": true}"
                + ", \"api/v2/authorizationDevice\": {\"activeDevice\": {\"type\": \"SMS_TOKEN\", \"status\": \"ACTIVE\", \"phoneNumber\": \"11987654321\"}}, " + records + "}");
            // Logs in before booting so the app starts on a kept session instead of the log-in
            // screen.
            await app.LogIn(email);
            app.Boot();
            // Opens the drawer, its row 13 (Meu dinheiro for the modules SeedUser grants), then
            // that screen's card tab.
            app.Run("menu home", "item nav_tab_list 13", "item subList 2");
            // Gives the card list time to load from the server; the screen command then reads the
            // settled screen.
            await Task.Delay(700);
            return app.Run("screen");
        }

        /// <summary>
        /// From the card tab, opens the first purchase of the statement and its dispute's report step.
        /// </summary>
        async Task OpenDisputeReport()
        {
            // Opens the card's detail, whose statement lists the seeded purchase.
            app.Run("click ButtonLeft");
            await Task.Delay(500);
            // Opens that purchase; the delay lets its detail load before the menu is used.
            app.Run("click garmeroCardStatement_itemLayout");
            await Task.Delay(500);
            // Menu item 1 starts the dispute and the refund button advances to the report step the
            // caller types into.
            app.Run("menu 1", "click activityGarmeroCardStatementChargebackRequestReportRefundButton");
            await Task.Delay(800);
        }

        /// <summary>
        /// Reads back what the server holds at path: Get with an empty query returns a pair whose
        /// second item carries the data array, and the cast fails if data is not an array.
        /// </summary>
        JsonArray Records(string path) =>
            (JsonArray)app.Server.Store.Get(path, new JsonObject()).Item2["data"];

        [Fact]
        public async Task J33_RequestingAPrepaidCardSendsTheFormToTheServer()
        {
            // Seeds the lookups the request form makes: the postal code gives the street, province
            // and city id 7, and the holder info prefills name and e-mail.
            await OpenCards("\"api/v2/garmeroCard/validateRequest\": {}, \"api/v2/postalCode\": {\"success\": true, \"postalCode\": {\"address\": \"Av Paulista\", \"province\": \"Bela Vista\", \"cityId\": \"7\"}}, "
                + "\"api/v2/city\": [{\"id\": \"7\", \"name\": \"São Paulo\", \"state\": \"SP\"}], "
                + "\"api/v2/garmeroCard/getHolderInfoForCardRequest\": {\"name\": \"Ana Teste\", \"email\": \"ana@example.com\", \"address\": {}}");
            // Picks the prepaid card and fills the holder's details; the postal code typed last
            // starts the address lookup.
            app.Run("click fragment_asaascard_elo_empty_view_button", "click activityGarmeroCardRequestTypeSelectionPrepaidCard",
                "click activityGarmeroCardRequestTypeSelectionButtonAdvance", "type cpfEditText 52998224725", "type mobilePhoneEditText 11987654321",
                "type birthdayEditText 10051990", "type postalCodeEditText 01310100");
            // Waits for the postal code lookup to fill the address before the remaining fields are
            // typed.
            await Task.Delay(500);
            app.Run("type addressNumberEditText 100", "type cardNameEditText ANA TESTE", "click requestButton");

            // No card was seeded at this path, so the first record is the one the request created.
            var card = Records("api/v2/garmeroCard")[0];
            Assert.Equal("ANA TESTE", (string)card["cardName"]);
            // The prepaid choice reaches the server as ELO_DEBIT_BUSINESS_PREPAID, not the
            // ELO_PREPAID of the seeded cards.
            Assert.Equal("ELO_DEBIT_BUSINESS_PREPAID", (string)card["type"]);
        }

        [Fact]
        public async Task J33_AFailedDeliveryPushAsksForTheAddressAndSavesItOnTheCard()
        {
            // Reaches the address form from a push, not from the drawer, so this test seeds its
            // own records: card c3 in transit and the lookups the form makes.
            app.Install();
            var email = app.SeedUser();
            app.Seed("{\"api/v2/garmeroCard\": [{\"id\": \"c3\", \"status\": \"IN_TRANSIT\", \"type\": \"ELO_PREPAID\", \"lastDigits\": \"5555\"}], "
                + "\"api/v2/postalCode\": {\"success\": true, \"postalCode\": {\"address\": \"Av Paulista\", \"province\": \"Bela Vista\", \"cityId\": \"7\"}}, "
                + "\"api/v2/city\": [{\"id\": \"7\", \"name\": \"São Paulo\", \"state\": \"SP\"}]}");
            await app.LogIn(email);
            app.Boot();
            // Delivers a push whose action and garmeroCardId point at c3, then taps the
            // notification at index 0.
            app.Run("push gcm.notification.sender=garmero google.message_id=d1 gcm.notification.title=Entrega gcm.notification.color=#0030B9 "
                + "gcm.notification.clickAction=OPEN action=GARMERO_CARD_DELIVERY_FAILED garmeroCardId=c3", "notification 0");
            await Task.Delay(500);
            // proceed leaves the first step; typing the postal code starts the lookup the delay
            // waits for.
            app.Run("click proceed", "type post_code 01310100");
            await Task.Delay(500);
            // The address field holds the street the lookup gave, not text the user typed.
            Assert.Contains("address EditText \"Av Paulista\"", app.Run("type address_number 200", "screen"));

            Assert.Contains("Endereço de entrega atualizado.", app.Run("click proceed"));
            var card = Records("api/v2/garmeroCard")[0];
            // Every address part reaches the card: postal code and number as typed, street and
            // province from the lookup, and the city as the lookup's id 7.
            Assert.Equal("01310100 Av Paulista 200 Bela Vista 7", $"{card["postalCode"]} {card["address"]} {card["addressNumber"]} {card["province"]} {card["city"]}");
        }

        [Fact]
        public async Task J34_ActivationRefusesDifferentPinsAndWrongLastDigitsThenActivatesWithTheSmsCode()
        {
            // The server checks the last four digits typed against the card's when it activates it, then makes it active.
            await OpenCards("\"api/v2/garmeroCard\": [" + C2 + "], \"api/v2/garmeroCard/c2/activate/new\": {\"status\": \"ACTIVE\", \"canActivate\": false}"
                + ", \"api/v2/garmeroCard/c2/activate/checks\": {\"lastDigits\": \"Os 4 últimos dígitos não conferem com os do cartão.\"}");
            // Types wrong last digits (9875 for 9876) and two different PINs (2580, 2581).
            app.Run("click ButtonLeft", "type last_four_digits_edit_text 9875", "type garmeroCardPinDefinitionPasswordEditText 2580",
                "type garmeroCardPinDefinitionConfirmPasswordEditText 2581");
            Assert.Contains("error \"As senhas precisam ser iguais.\"", app.Run("click garmeroCardPinDefinitionGarmeroButton"));
            // The PIN mismatch keeps the user on the PIN screen.
            Assert.StartsWith("activity: GarmeroCardPinDefinitionActivity", app.Screen);

            await Task.Delay(800);
            // With matching PINs the flow moves to the SMS step, where confirm_code_button first
            // requests the code.
            app.Run("type garmeroCardPinDefinitionConfirmPasswordEditText 2580", "click garmeroCardPinDefinitionGarmeroButton", "click confirm_code_button");
            await Task.Delay(800);
            app.Run("type code_edit_text 123456", "click confirm_code_button");
            await Task.Delay(800);
            // The server's check on lastDigits refuses the activation with the seeded message,
            // which the app shows in a snackbar.
            Assert.Contains("snackbar_body_text=\"Os 4 últimos dígitos não conferem com os do cartão.\"", app.Run("screen"));
            // Only the token request reached the card: the refused activation adds no activate
            // action.
            Assert.Equal("[\"requestActivateCardToken\"]", Records("api/v2/garmeroCard")[0]["actions"].ToJsonString());

            // Back on the digits screen, the right ones activate the card.
            app.Run("back", "back", "type last_four_digits_edit_text 9876", "type garmeroCardPinDefinitionPasswordEditText 2580",
                "type garmeroCardPinDefinitionConfirmPasswordEditText 2580", "click garmeroCardPinDefinitionGarmeroButton", "click confirm_code_button");
            // Gives the second code request time to finish before the code is typed.
            await Task.Delay(800);
            Assert.Contains("Cartão ativado com sucesso.", app.Run("type code_edit_text 123456", "click confirm_code_button"));
            // Each code request adds its own token action, and activate is recorded once, after
            // the second request.
            Assert.Equal("[\"requestActivateCardToken\",\"requestActivateCardToken\",\"activate\"]", Records("api/v2/garmeroCard")[0]["actions"].ToJsonString());
            await Task.Delay(800);
            Assert.Contains("LabelStatus TextView \"Ativo\"", app.Run("screen")); // the card as the server now holds it
        }

        [Fact]
        public async Task J35_CardDetailShowsThePurchaseBlocksTheCardAndUnblocksItWithTheSmsCode()
        {
            // What the server sets on the card when it blocks it.
            await OpenCards(ActiveCard + ", \"api/v2/garmeroCard/c1/block/new\": {\"status\": \"LOCKED\", \"canBlock\": false, \"canUnblock\": true}");
            // The card detail lists the seeded purchase, its 25.5 written in Brazilian format as
            // R$ 25,50.
            string detail = app.Run("click ButtonLeft");
            Assert.Contains("Padaria Central", detail);
            Assert.Contains("R$ 25,50", detail);

            // Menu item 5 blocks the card; the seeded block/new record sets it LOCKED with
            // canUnblock true.
            Assert.Contains("Cartão bloqueado com sucesso", app.Run("menu 5", "click garmeroCardBlockActionButton"));
            await Task.Delay(500);
            // After the delay the detail shows the card as blocked.
            Assert.Contains("- TextView \"Bloqueado\"", app.Run("screen"));

            // Unblocking asks for the SMS code of the account's authorization device.
            app.Run("menu 8", "click activityGarmeroCardUnblockRequestSendRequestButton");
            await Task.Delay(800);
            // The first click asks the server for the SMS code; the second, after the code is
            // typed, confirms it.
            app.Run("click confirm_code_button");
            await Task.Delay(800);
            Assert.Contains("Cartão desbloqueado com sucesso.", app.Run("type code_edit_text 123456", "click confirm_code_button"));
            // The card's actions hold the block, one token request and the unblock, in that order.
            Assert.Equal("[\"block\",\"requestUnblockCardToken\",\"unblock\"]", Records("api/v2/garmeroCard")[0]["actions"].ToJsonString());
        }

        [Fact]
        public async Task J36_TopUpSendsTheValueToTheServer()
        {
            // Seeds the account balance the top-up draws on and the estimated credit date the form
            // shows.
            await OpenCards(ActiveCard + ", \"api/v2/finance/getDetailedBalance\": {\"balance\": 500}, "
                + "\"api/v2/garmeroCardRecharge/getEstimatedCreditDate\": {\"creditDate\": \"2026-12-15\"}");
            // ButtonRight opens the top-up, which shows the account balance of 500.
            Assert.Contains("R$ 500,00", app.Run("click ButtonRight"));
            // Typed digits count as cents, so 10000 is 100,00. The 150,00 that appears equals the
            // card's balance of 50 plus that 100.
            Assert.Contains("150,00", app.Run("type garmeroCardRecharge 10000", "menu actionSave"));

            app.Run("click activityGarmeroCardCreditInputSendRecharge");
            // The value reaches card c1's top-up record as 100.00, with two decimals.
            Assert.Equal("100.00", (string)Records("api/v2/garmeroCardRecharge/c1")[0]["value"]);
        }

        [Fact]
        public async Task J37_DisputeOfAPurchaseReachesTheServerAndShowsItInAnalysis()
        {
            // What the server sets on the purchase when it takes the dispute; this purchase's dispute takes documents.
            await OpenCards(ActiveCard.Replace("\"canRequestChargeback\": true,", "\"canRequestChargeback\": true, \"canRequestChargebackDocuments\": true,")
                + ", \"api/v2/garmeroCard/c1/statements/t1/requestChargeback/new\": {\"canRequestChargeback\": false, \"chargebackDispute\": {\"isInProgressRequested\": true}}");
            // Leaves the app on the dispute's report step.
            await OpenDisputeReport();
            // A five-letter report is refused on the screen, since the minimum is 10 characters.
            Assert.Contains("hint \"Descreva o ocorrido\" error \"Descreva o ocorrido com pelo menos 10 caracteres.\"", app.Run("type report_edit_text curta", "click activityGarmeroCardStatementChargebackRequestReportRefundButton"));
            var receipt = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "comprovante.pdf");
            // A small file with a PDF header serves as the receipt the attachment picker is given.
            System.IO.File.WriteAllText(receipt, "%PDF-1.4");
            // Dialog item 2 picks a file, which the file command then supplies; the last click
            // sends the report with it.
            app.Run("type report_edit_text Não fiz esta compra", "click activityGarmeroCardStatementChargebackRequestReportRefundButton",
                "click addAttachmentView", "item dialog 2", "file " + receipt, "click activityGarmeroCardStatementChargebackRequestReportRefundButton");
            await Task.Delay(800);

            // The dispute screen closes on the updated purchase: the detail shows it in analysis, without "REPORTAR".
            string detail = app.Run("screen");
            // Sending closes the dispute screen and returns to the purchase's detail.
            Assert.StartsWith("activity: GarmeroCardStatementDetailActivity", detail);
            Assert.Contains("Estorno em análise", detail);
            Assert.DoesNotContain("REPORTAR", detail);
            var dispute = Records("api/v2/garmeroCard/c1/statements/t1/requestChargeback")[0];
            // The attachment becomes a temporaryFile record, and the dispute's documents hold that
            // record's id after the reason typed.
            Assert.Equal("Não fiz esta compra " + Records("api/v2/temporaryFile")[0]["id"], dispute["reason"] + " " + dispute["documents"]);

            // Back on the card, its statement is asked of the server once and the purchase is listed once.
            var loads = 0;
            // Counts finished HTTP requests to listStatements through the activities HttpClient
            // reports under the System.Net.Http source; using disposes the listener when the test
            // ends.
            using var requests = new System.Diagnostics.ActivityListener { ShouldListenTo = source => source.Name == "System.Net.Http",
                Sample = (ref System.Diagnostics.ActivityCreationOptions<System.Diagnostics.ActivityContext> _) => System.Diagnostics.ActivitySamplingResult.AllData,
                ActivityStopped = request => loads += request.GetTagItem("url.full").ToString().Contains("listStatements") ? 1 : 0 };
            System.Diagnostics.ActivitySource.AddActivityListener(requests);
            // Going back from the detail to the card is the step that reloads the statement.
            app.Run("back");
            await Task.Delay(800);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(app.Run("screen"), "Padaria Central"));
            // One load, together with a single match of the purchase, shows it is neither fetched
            // nor listed twice.
            Assert.Equal(1, loads);
        }

        [Fact]
        public async Task J37_TwoDocumentsOfTheSameNameOpenAsTheirOwnFiles()
        {
            // A purchase whose dispute takes documents. No chargeback result is seeded, as this
            // test never sends the dispute.
            await OpenCards(ActiveCard.Replace("\"canRequestChargeback\": true,", "\"canRequestChargeback\": true, \"canRequestChargebackDocuments\": true,"));
            await OpenDisputeReport();
            app.Run("type report_edit_text Não fiz esta compra", "click activityGarmeroCardStatementChargebackRequestReportRefundButton");
            foreach (var folder in new[] { "a", "b" })
            {
                // Each receipt gets its own temporary folder, so the two share the name
                // comprovante.pdf but differ in path and content.
                var receipt = System.IO.Path.Combine(System.IO.Directory.CreateTempSubdirectory(folder).FullName, "comprovante.pdf");
                System.IO.File.WriteAllText(receipt, "%PDF-1.4 " + folder);
                app.Run("click addAttachmentView", "item dialog 2", "file " + receipt);
                await Task.Delay(500);
            }
            // Each row opens its own file, not one shared by the name.
            app.Run("click icon#1", "click icon#2");
            // Only intents that carry data count; two distinct data URIs show that each row opened
            // its own file.
            Assert.Equal(2, Android.Host.Device.ExternalIntents.Where(intent => intent.Data != null).Select(intent => intent.Data.ToString()).Distinct().Count());
        }
    }
}
