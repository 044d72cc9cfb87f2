// Pix jobs (J28–J32) from the app's start: a logged user on NavigationActivity opens the Pix area as a
// user does, from the home's "Pix" option or from the drawer's Pix row (both shown since the account's
// config holds its Pix settings).
using System.Linq;
using System.Text.Json.Nodes;
using JsonObject = System.Text.Json.Nodes.JsonObject;
using System.Threading.Tasks;
using Android.Host;
using Xunit;

namespace Garmero.Tests
{
    /// <summary>
    /// Shares the "Core" collection's fixtures, so these tests run one at a time with the
    /// onboarding ones against the same server store.
    /// </summary>
    [Collection("Core")]
    public class PixJobTests
    {
        readonly AppFixture app;

        public PixJobTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// Six skipButton clicks, passed to Do by J29 once PixIntroductionCarrouselActivity is
        /// open.
        /// </summary>
        static readonly string[] Skip6 = Enumerable.Repeat("click skipButton", 6).ToArray();

        /// <summary>
        /// What the server holds for an approved account: its Pix limits, balance, SMS token, data,
        /// the institutions and, with <paramref name="seed"/>, more records. Returns the Pix area, opened
        /// by <paramref name="entry"/> (the home's Pix option unless given).
        /// </summary>
        async Task<string> OpenPix(string seed = "", params string[] entry)
        {
            // Install comes first, then the user and the server's replies are seeded before log-in
            // and boot.
            app.Install();
            var email = app.SeedUser();
            // The fixture's account config is parsed and pixConfig is added as a node, so the rest
            // of the config stays as the fixture has it.
            var config = JsonNode.Parse(AppFixture.AccountConfig);
            config["pixConfig"] = JsonNode.Parse("{\"maximumBusinessHourToCreateTransaction\": 23, \"staticQrCodeAddressKeyAndDescriptionMaxLength\": 99, \"addressKeySyncWindow\": {\"startTime\": \"06:00:00\", \"endTime\": \"22:00:00\"}}");
            // The replies are one JSON object built by concatenation; seed is appended after
            // pixInstitutions inside it, so a non-empty seed must begin with a comma, as ActiveKey
            // and Joao do, and "" adds nothing.
            app.Seed("{\"api/v2/account/getAccountConfig\": " + config.ToJsonString() + ", \"api/v2/finance/getDetailedBalance\": {\"balance\": 1500},"
                + "\"api/v2/pixAddressKeys/extraData\": {\"pixExtraDataInfo\": {\"canUsePix\": true, \"isServiceAvailable\": true, \"availableDailyLimit\": 5000, \"maxDebitValue\": 5000, \"accountBalance\": 1500}},"
                + "\"api/v2/pixAddressKeys/canRequestKey\": {\"canRequest\": true}, \"api/v2/myAccount\": {\"tradingName\": \"Ana Teste ME\", \"cpfCnpj\": \"52998224725\"},"
                + "\"api/v2/authorizationDevice\": {\"activeDevice\": {\"id\": \"d1\", \"type\": \"SMS_TOKEN\", \"status\": \"ACTIVE\", \"phoneNumber\": \"11987654321\"}},"
                + "\"api/v2/pixInstitutions\": [{\"ispb\": 60701190, \"name\": \"Banco Exemplo\", \"code\": \"341\"}]" + seed + "}");
            // Log-in follows the seeding so the session's first loads find these replies.
            await app.LogIn(email);
            Assert.StartsWith("activity: NavigationActivity", app.Boot());
            // Without an entry, item 0 of checkout_options_view, the home's Pix option, opens the
            // area.
            return await Do(entry.Length > 0 ? entry : new[] { "item checkout_options_view 0" });
        }

        /// <summary>
        /// Runs the commands, each followed by a short wait for the loads the app started on the
        /// thread pool, and returns the screen.
        /// </summary>
        async Task<string> Do(params string[] commands)
        {
            // "screen" is added as a last command so the returned text is read after the last
            // wait; three commands make four runs and about 600 ms of delay.
            foreach (var command in commands.Append("screen"))
            {
                app.Run(command);
                // A fixed 150 ms after each command, for work the app runs off the command's
                // thread.
                await Task.Delay(150);
            }
            return app.Screen;
        }

        /// <summary>The records a path of the server holds.</summary>
        string Held(string path) => app.Server.Store.Get(path, new JsonObject()).Item2.ToJsonString();

        /// <summary>The SMS authorization of a critical action: ask for the code, type it, confirm.</summary>
        static readonly string[] Authorize = { "click confirm_code_button", "type code_edit_text 123456", "click confirm_code_button" };

        /// <summary>
        /// Begins with a comma so it can be passed straight to OpenPix as seed; one active e-mail
        /// key k1 that can be deleted.
        /// </summary>
        const string ActiveKey = ", \"api/v2/pixAddressKeys\": [{\"id\": \"k1\", \"type\": \"EMAIL\", \"key\": \"ana@example.com\", \"status\": \"ACTIVE\", \"canBeDeleted\": true}]";

        [Fact]
        public async Task J28_KeyListDeleteAKeyAndAnswerAClaim()
        {
            // Balance 1500 is shown as R$ 1.500,00.
            Assert.Contains("accountBalanceText TextView \"R$ 1.500,00\"", await OpenPix(ActiveKey
                + ", \"api/v2/pixAddressKeysExternalClaims\": [{\"id\": \"c9\", \"type\": \"OWNERSHIP_CLAIM\", \"addressKey\": {\"type\": \"PHONE\", \"key\": \"+5511987654321\"}}]"));
            Assert.Contains("\"E-mail: ana@example.com (Ativa)\"", await Do("click addressKeyOptionView"));
            await Do("item list 1", "click delete_button");
            Assert.Contains("titleText CustomTextView \"Exclusão solicitada\"", await Do(Authorize));
            // The delete asked for a token first and then deleted, in that order.
            Assert.Contains("\"actions\":[\"requestDeleteToken\",\"delete\"]", Held("api/v2/pixAddressKeys"));

            // proceedButton on the success screen goes on to the pending claim of the other phone
            // key.
            Assert.Contains("\"Pedido de reivindicação recebido: +5511987654321\"", await Do("click proceedButton"));
            Assert.Contains("\"Chave +5511987654321 liberada\"", await Do("item list 0", "click confirm_button"));
            // Confirming the claim approves it, which releases the key.
            Assert.Contains("\"actions\":[\"approve\"]", Held("api/v2/pixAddressKeysExternalClaims"));
        }

        [Fact]
        public async Task J29_RegisterEmailKeyWithOwnershipCode()
        {
            // The drawer's Pix row (after the FAQ and the two home rows).
            Assert.Contains("activity: PixIntroductionCarrouselActivity", await OpenPix("", "menu home", "item nav_tab_list 3"));
            await Do(Skip6);
            // The two skip_button clicks bring the empty key list.
            await Do("click addressKeyOptionView", "click skip_button", "click skip_button");
            Assert.Contains("Você ainda não tem chaves Pix cadastradas.", app.Screen);
            await Do("click button", "click radio_button_email_type", "type key_edit_text ana@example.com", "click create_key_button");
            Assert.Contains("Informe o código enviado para o e-mail ana@example.com.", app.Screen);
            // Confirming with no code shows the field error and sends nothing.
            Assert.Contains("hint \"Código\" error \"Informe o código.\"", await Do("click confirm_code_button"));
            Assert.Contains("\"Chave ana@example.com solicitada\"", await Do("type code_edit_text 123456", "click confirm_code_button"));
            // The typed code is sent as the ownership confirmation token of the new key.
            Assert.Contains("\"ownershipConfirmationToken\":\"123456\"", Held("api/v2/pixAddressKeys"));
        }

        /// <summary>The key of another bank's client, as the server finds it in the directory.</summary>
        const string Joao = ", \"api/v2/pixAddressKeys/findExternal\": {\"type\": \"EMAIL\", \"key\": \"joao@example.com\", \"ispbName\": \"Banco Exemplo\", \"owner\": {\"name\": \"João Silva\", \"cpfCnpj\": \"***.456.789-**\"}}";

        [Fact]
        public async Task J29_J30_MalformedOrUnknownKeysAreRefused()
        {
            await OpenPix(ActiveKey + Joao);
            // "ana@exemplo" has no dot in its domain, so the key format check refuses it.
            await Do("click addressKeyOptionView", "click button", "click radio_button_email_type", "type key_edit_text ana@exemplo", "click create_key_button");
            Assert.Contains("error \"Formato da chave inválido.\"", app.Screen);
            // totalCount stays 1: only the seeded key is held, and no request for the malformed
            // one was saved.
            Assert.Contains("\"totalCount\":1", Held("api/v2/pixAddressKeys"));

            await Do("back", "back");
            await Do("click transferOptionView", "select adressTypeSpinnerField 3", "type keyEditText maria@example.com", "type valueEditText 2500", "click proceedButton");
            // The user stays on the transfer request with the error.
            Assert.StartsWith("activity: PixTransferRequestActivity", app.Screen);
            Assert.Contains("error \"Chave informada não encontrada.\"", app.Screen);
        }

        [Fact]
        public async Task J30_TransferToKeyAndByBankDetails()
        {
            await OpenPix(ActiveKey + Joao);
            // The value is typed in cents: 2500 is saved as value 25.0.
            await Do("click transferOptionView", "select adressTypeSpinnerField 3", "type keyEditText joao@example.com", "type valueEditText 2500", "click proceedButton");
            // The owner's name comes from the directory reply seeded in Joao.
            Assert.Contains("display_text CustomTextView \"João Silva\"", app.Screen);
            await Do("type descriptionEditText Aluguel", "click transferButton");
            Assert.Contains("\"Transferência solicitada\"", await Do(Authorize));
            Assert.Contains("\"value\":25.0,\"description\":\"Aluguel\",\"addressKey\":{\"key\":\"joao@example.com\"", Held("api/v2/pixTransfers"));

            await Do("click proceedButton");
            // Item 0 of the institution search is Banco Exemplo, the only seeded institution; its
            // ispb 60701190 is what the saved transfer carries.
            await Do("click transferOptionView", "click accountDetailsButton", "click pixInstitutionSearchView",
                "type pixInstitutionSearchParentView Banco Exemplo", "item pixInstitutionSearchParentView 0", "type agencyEditText 1234",
                "type accountEditText 56789", "type accountDigitEditText 0", "click other_ownership_radio", "type nameEditText Joao Silva",
                "type cpfCnpjEditText 11144477735", "click checkingType", "type valueEditText 5000", "click proceedButton", "click transferButton");
            Assert.Contains("\"Transferência solicitada\"", await Do(Authorize));
            // Account 56789 and digit 0 are saved joined as 567890.
            Assert.Contains("\"ispb\":60701190,\"ispbName\":\"Banco Exemplo\",\"agency\":\"1234\",\"account\":\"567890\"", Held("api/v2/pixTransfers"));
        }

        [Fact]
        public async Task J30_APixPushTappedOutsideTheAppOpensTheTransaction()
        {
            app.Install();
            var email = app.SeedUser();
            // t1 is a credit and t2 a refunded debit; the transaction t9 used below is left out on
            // purpose.
            app.Seed("{\"api/v2/pixTransactions\": [{\"id\": \"t1\", \"value\": 42.5, \"status\": \"DONE\", \"type\": \"CREDIT\", \"originType\": \"ADDRESS_KEY\", "
                + "\"effectiveDate\": \"2026-12-13 10:00:00\", \"externalAccount\": {\"ispbName\": \"Banco Exemplo\", \"name\": \"João Silva\", \"cpfCnpj\": \"11144477735\"}}, "
                + "{\"id\": \"t2\", \"value\": 30, \"status\": \"DONE\", \"type\": \"DEBIT_REFUND\", \"effectiveDate\": \"2026-12-13 11:00:00\", \"externalAccount\": {\"name\": \"Loja X\", \"cpfCnpj\": \"11144477735\"}}]}");
            await app.LogIn(email);
            app.Boot();
            // Shown while the app is open, tapped after leaving it (back on home): the click action
            // opens the launcher, which hands the push data on to NavigationActivity.
            app.Run("push gcm.notification.sender=garmero google.message_id=px1 gcm.notification.title=Pix gcm.notification.color=#0030B9 "
                + "gcm.notification.clickAction=OPEN action=PIX_CREDIT_RECEIVED objectId=t1", "back");
            // notification 0 taps the newest notification, which opens the transaction named by
            // objectId.
            Assert.StartsWith("activity: PixTransactionDetailActivity", await Do("notification 0"));
            Assert.Contains("display_text CustomTextView \"R$ 42,50\"", app.Screen);
            Assert.Contains("display_text CustomTextView \"João Silva\"", app.Screen);
            // A Pix sent and refunded comes back from the one it went to: the payer.
            app.Run("back", "push gcm.notification.sender=garmero google.message_id=px3 gcm.notification.title=Pix gcm.notification.color=#0030B9 "
                + "gcm.notification.clickAction=OPEN action=PIX_DEBIT_REFUND_RECEIVED objectId=t2", "back");
            // For DEBIT_REFUND the other party is labelled Pagador.
            Assert.Contains("display_text_hint CustomTextView \"Pagador\"", await Do("notification 0"));

            // A transaction the server doesn't hold: the server's 404, shown as its message.
            app.Run("back", "push gcm.notification.sender=garmero google.message_id=px2 gcm.notification.title=Pix gcm.notification.color=#0030B9 "
                + "gcm.notification.clickAction=OPEN action=PIX_CREDIT_RECEIVED objectId=t9", "back");
            // objectId t9 has no record, so the detail screen shows the server's 404 message as a
            // snackbar.
            Assert.Contains("snackbar_body_text=\"Registro não encontrado.\"", await Do("notification 0"));
            // The missing transaction produced a message, not a device error.
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public async Task J31_PayPastedQrCode()
        {
            const string payload = "00020126360014br.gov.bcb.pix0114joao@example.com5204000053039865802BR5910Joao Silva6009SAO PAULO62070503***6304ABCD";
            // The decode reply lets the value be changed (canUpdateValue) and carries the
            // description Café shown on the summary.
            await OpenPix(ActiveKey + ", \"api/v2/pixQrCode/decode\": {\"pixKey\": \"joao@example.com\", \"canUpdateValue\": true, \"receiver\": {\"ispbName\": \"Banco Exemplo\", \"name\": \"João Silva\", \"cpfCnpj\": \"***.456.789-**\"}, \"staticInfo\": {\"description\": \"Café\"}, \"canBePaidValidation\": []}");
            // The QR option leaves the user on NavigationActivity; pasting is chosen on the next
            // step.
            Assert.StartsWith("activity: NavigationActivity", await Do("click zxingQrCodeOptionView"));
            // Verifying an empty field shows the error and decodes nothing.
            Assert.Contains("error \"Insira o código\"", await Do("click pastePayloadOptionView", "click button_activity_pix_paste_qrcode_verify"));
            await Do("type edittext_activity_pix_paste_code " + payload, "click button_activity_pix_paste_qrcode_verify");
            Assert.Contains("display_text CustomTextView \"Café\"", app.Screen);
            await Do("type edittext_activity_pix_qr_code_summary_static_info_value 1550", "click buttonmaterial_activity_pix_qr_code_summary_confirm");
            Assert.Contains("\"Pagamento solicitado\"", await Do(Authorize));
            // The pasted payload is sent unchanged with the payment.
            Assert.Contains("\"payload\":\"" + payload + "\"", Held("api/v2/pixQrCode/pay"));
            // 1550 typed in cents is paid as 15.5.
            Assert.Contains("\"value\":15.5", Held("api/v2/pixQrCode/pay"));
        }

        [Fact]
        public async Task J32_CreateStaticQrCode()
        {
            await OpenPix(ActiveKey);
            await Do("click createStaticQrCodeOptionView");
            // Index 1 of the key spinner is saved as k1, the only key seeded; 1000 is typed in
            // cents.
            await Do("select key_types_spinner_field 1", "type value_edit_text 1000", "type description_edit_text Bolo", "click confirm_button");
            Assert.Contains("\"QR Code criado com sucesso\"", app.Screen);
            // After the save the app is on the QR code's visualization, with the success message
            // shown.
            Assert.StartsWith("activity: PixQrCodeVisualizationActivity", app.Screen);
            Assert.Contains("\"addressKeyId\":\"k1\"", Held("api/v2/pixQrCode/save"));
        }
    }
}
