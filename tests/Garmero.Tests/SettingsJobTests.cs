// Account settings and security jobs (J38–J46), from the app's start against the server stand-in.
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Android.Host;
using Android.Views;
using Android.Widget;
using Garmero.Droid;
using Xunit;

namespace Garmero.Tests
{
    /// <summary>
    /// The tests in the "Core" collection run one at a time. The class has no IClassFixture, so
    /// xUnit hands the AppFixture to the constructor from that collection. Installs, seeded data
    /// and logins made through it can therefore still be there when the next test starts, which is
    /// why every test installs before seeding.
    /// </summary>
    [Collection("Core")]
    public class SettingsJobTests
    {
        /// <summary>
        /// This is the only state the tests use. Every call to Install, Seed, LogIn, Boot and Run,
        /// and every read of the server store, goes through it.
        /// </summary>
        readonly AppFixture app;

        public SettingsJobTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>Logs a new user in, boots and opens Configurações > <paramref name="title"/>; returns the user's e-mail.</summary>
        async Task<string> Open(string title, string email = null)
        {
            // A caller that has already installed, seeded a user and seeded server responses
            // passes that user's email. Install and SeedUser are then skipped, so that setup is
            // kept. With no email, a fresh install and a new user are made here.
            if (email == null)
            {
                app.Install();
                email = app.SeedUser();
            }
            // The login is awaited and finishes before Boot starts the app.
            await app.LogIn(email);
            app.Boot();
            // Errors taken here are thrown away. Whatever login and boot produced is then kept out
            // of the Assert.Empty(Device.TakeErrors()) check that ends most tests.
            Device.TakeErrors();
            app.Run("menu home");
            // Row runs while the command string is built, so the index comes from the screen as it
            // is after "menu home". If the title is not found, the command gets -1.
            app.Run("item nav_tab_list " + Row("nav_tab_list", "Configurações"));
            // The settings sub-list is read only after the previous Run has opened it. The row is
            // matched by its visible title, not by a fixed position.
            app.Run("item subList " + Row("subList", title));
            return email;
        }

        /// <summary>
        /// Each child row of the list is mapped to the text of its texto TextView. The text is null
        /// when the row has no such view or it is not a TextView. IndexOf then gives the first row
        /// whose text equals the title, or -1. For example, row texts ["Início", null,
        /// "Configurações"] give 2 for "Configurações".
        /// </summary>
        static int Row(string list, string title) => ((ViewGroup)Device.Find(list)).Children
            .Select(row => (row.FindViewById(Resource.Id.texto) as TextView)?.Text).ToList().IndexOf(title);

        [Fact]
        public async Task J42_ChangePassword()
        {
            string email = await Open("Senha");
            // Run takes a sequence of commands and returns the screen dump after the last one. The
            // new password and its repeat match, so only the current password is checked.
            string screen = app.Run("type currentPasswordText " + AppFixture.Password, "type newPasswordText Nova#4567", "type repeatNewPasswordText Nova#4567", "click changePasswordButton");

            Assert.Contains("toast: \"Senha alterada com sucesso.\"", screen);
            Assert.DoesNotContain("fingerprintSwitch", screen);
            // The server store itself is asked to accept the new password. This proves the change
            // reached the server and was not just shown as a toast.
            Assert.True(LogsIn(email, "Nova#4567"));
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public async Task J42_ConfirmationThatDiffersOrWrongCurrentPasswordIsRefused()
        {
            string email = await Open("Senha");
            // The repeat differs from the new password only in its last character, so only the
            // confirmation rule can refuse it.
            app.Run("type currentPasswordText " + AppFixture.Password, "type newPasswordText Nova#4567", "type repeatNewPasswordText Nova#4568", "click changePasswordButton");
            Assert.True(Warns("repeatNewPasswordText"));
            Assert.Contains("error \"As senhas não conferem\"", app.Screen);

            // The new password field keeps "Nova#4567" from the first try and the repeat is
            // corrected here. This leaves the wrong current password as the only fault.
            app.Run("type currentPasswordText errada1", "type repeatNewPasswordText Nova#4567", "click changePasswordButton");
            Assert.True(Warns("currentPasswordText"));
            // The original password still logs in, so the refused change never reached the server.
            Assert.True(LogsIn(email, AppFixture.Password));
        }

        /// <summary>
        /// This prefix is shared by the commercial-information form's view ids. It is joined to a
        /// field name, as in F + "text_cpf".
        /// </summary>
        const string F = "information_commercial_fragment_";

        [Fact]
        public async Task J38_CommercialInformation()
        {
            app.Install();
            string email = app.SeedUser();
            // The postal code lookup answers with cityId "1", which matches the one city in the
            // seeded list. There is only one business activity, so "item search_view_recycler 0"
            // picks "Aulas".
            app.Seed("{\"api/v3/account/getCommercialInfo\": {\"personType\": \"FISICA\", \"status\": \"PENDING\", \"email\": \"" + email + "\"}, "
                + "\"api/v2/postalCode\": {\"success\": true, \"postalCode\": {\"postalCode\": \"01310100\", \"cityId\": \"1\", \"address\": \"Avenida Paulista\", \"province\": \"Bela Vista\"}}, "
                + "\"api/v2/city\": [{\"id\": \"1\", \"name\": \"São Paulo\", \"state\": \"SP\"}], "
                + "\"api/v2/businessActivity\": [{\"object\": \"businessActivity\", \"name\": \"Aulas\", \"type\": \"SERVICE\"}]}");
            // The email is passed, so Open skips Install and SeedUser and keeps the responses
            // seeded above.
            await Open("Minha conta", email);
            string screen = app.Run("type " + F + "text_cpf 52998224725", "type " + F + "text_birthDate 10051990", "type " + F + "text_name Ana Teste",
                "type " + F + "text_mobilePhone 11987654321", "type " + F + "text_postalCode 01310100", "type " + F + "text_addressNumber 1000",
                "click " + F + "business_activity_search_view", "item search_view_recycler 0");
            // Picking the activity keeps the form on the screen.
            Assert.Contains(F + "text_name CustomTextInputEditText \"Ana Teste\"", screen);
            // The first menu item saves the form. The snackbar asserted next is its confirmation.
            screen = app.Run("menu 0");

            Assert.Contains("snackbar: snackbar_body_text=\"Alteração salva com sucesso\"", screen);
            // Saved as the account's commercial information, which the form reads back.
            var saved = app.Server.Store.Get("api/v3/account/getCommercialInfo", new JsonObject()).Item2;
            // The three saved fields are joined with spaces, so one assertion checks the document
            // number, the name and the nested activity name together.
            Assert.Equal("52998224725 Ana Teste Aulas", $"{saved["cpfCnpj"]} {saved["name"]} {saved["businessActivity"]["name"]}");
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public async Task J38_CompanyTheRegistryGivesNoNameForIsStillFilled()
        {
            app.Install();
            string email = app.SeedUser();
            // The person type is JURIDICA and the company name comes from the commercial info. The
            // registry entry for the CNPJ typed below has an empty companyNames list but does give
            // an address.
            app.Seed("{\"api/v3/account/getCommercialInfo\": {\"personType\": \"JURIDICA\", \"status\": \"PENDING\", \"company\": \"Souza Modas Ltda\", \"email\": \"" + email + "\"}, "
                + "\"api/v2/revenueService/11222333000181\": {\"companyNames\": [], \"address\": \"Rua Augusta\", \"addressNumber\": \"50\"}}");
            await Open("Minha conta", email);
            // Typing the CNPJ is the only action. The registry response seeded under that number
            // is what fills the address field.
            string screen = app.Run("type " + F + "text_cnpj 11222333000181");
            // The name the user gave stays for typing; the rest comes from the registry.
            Assert.Contains(F + "text_companyName CustomTextInputEditText \"Souza Modas Ltda\"", screen);
            Assert.Contains(F + "text_address CustomTextInputEditText \"Rua Augusta\"", screen);
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public async Task J39_BankAccount()
        {
            app.Install();
            string email = app.SeedUser();
            // The commercial info is APPROVED and no bank accounts are seeded. This lets the bank
            // tab show its add button.
            app.Seed("{\"api/v3/account/getCommercialInfo\": {\"personType\": \"FISICA\", \"status\": \"APPROVED\", \"cpfCnpj\": \"52998224725\", \"name\": \"Ana Teste\", \"email\": \"" + email + "\"}, "
                + "\"api/v2/bank\": [{\"code\": \"001\", \"name\": \"Banco do Brasil\"}]}");
            await Open("Minha conta", email);
            // Tab 1 of the inner tab layout is the bank account tab. With no accounts, it offers
            // the add button.
            Assert.Contains("informationPersonalAddButton2 Button \"Adicionar conta bancária\"", app.Run("item fragment_tabbedhost_with_customtoolbar_innerTabLayout 1"));
            // Every field except agencyText is filled before the first save. That save has to be
            // refused with the agency warning.
            string screen = app.Run("click informationPersonalAddButton2", "type agencyDigitText 5", "type accountText 12345", "type accountDigitText 6", "type accountNameText Conta Ana", "select bankSpinner 2", "menu actionSave");
            Assert.Contains("toast: \"Informe Agência\"", screen);
            // Only the agency is typed now. The other fields keep what was entered before the
            // refused save.
            screen = app.Run("type agencyText 1234", "menu actionSave");
            Assert.Contains("snackbar: snackbar_body_text=\"Conta bancária adicionada com sucesso\"", screen);
            // The first entry under data is the account the app sent to the server.
            var saved = app.Server.Store.Get("api/v2/bankAccountInfo", new JsonObject()).Item2["data"][0];
            // Agency and account are each joined to their check digit with a hyphen. This checks
            // that the digits went into separate fields.
            Assert.Equal("1234-5 12345-6 Conta Ana", $"{saved["agency"]}-{saved["agencyDigit"]} {saved["account"]}-{saved["accountDigit"]} {saved["accountName"]}");
            // The form reloads the new account by the id the server gave it; nothing is left unsaved.
            Assert.Contains("agencyText EditText \"1234\"", screen);
            // Back on the tab, the list shows it as the server holds it.
            screen = app.Run("back");
            // Going back leaves the form and returns to the navigation activity that holds the
            // settings tabs.
            Assert.StartsWith("activity: NavigationActivity", screen);
            // A new account is listed as "Em análise" until the server changes its status.
            Assert.Contains("informationBankAccountName TextView \"Conta Ana - Em análise\"", screen);
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public async Task J39_BankAccountListedAndOpened()
        {
            // With an account the tab lists it (only the empty state hides) and a tap opens it.
            app.Install();
            string email = app.SeedUser();
            // The account refers to its bank by the id "b1" from the bank list. It is the main
            // account and APPROVED, which the row shows as "(Principal)" and "Aprovada".
            app.Seed("{\"api/v3/account/getCommercialInfo\": {\"personType\": \"FISICA\", \"status\": \"APPROVED\", \"cpfCnpj\": \"52998224725\", \"name\": \"Ana Teste\", \"email\": \"" + email + "\"}, "
                + "\"api/v2/bank\": [{\"id\": \"b1\", \"code\": \"001\", \"name\": \"Banco do Brasil\"}], \"api/v2/bankAccountInfo\": [{\"id\": \"10\", \"bankAccountInfoId\": \"10\", \"status\": \"APPROVED\", "
                + "\"mainAccount\": true, \"cpfCnpj\": \"52998224725\", \"bank\": \"b1\", \"agency\": \"4321\", \"account\": \"55555\", \"bankAccountType\": \"CONTA_CORRENTE\", \"accountName\": \"Conta Ana\"}]}");
            await Open("Minha conta", email);
            string screen = app.Run("item fragment_tabbedhost_with_customtoolbar_innerTabLayout 1");
            Assert.Contains("informationBankAccountName TextView \"Conta Ana (Principal) - Aprovada\"", screen);
            // With an account listed, the add button is not in the dump at all.
            Assert.DoesNotContain("informationPersonalAddButton2", screen);
            // Tapping row 0 must open the account's detail activity.
            Assert.StartsWith("activity: InformationBankDetailActivity", app.Run("item informationBankAccountListView 0"));
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public async Task J41_BoletoAppearance()
        {
            app.Install();
            string email = app.SeedUser();
            // The protest days start at 0 and the fine and discount types are set. This lets the
            // appearance screen load with no missing config.
            app.Seed("{\"api/v2/boletoInfo\": {\"boletoInfo\": {}, \"paymentConfig\": {\"daysToProtest\": 0}, \"interestConfig\": {\"fineType\": \"PERCENTAGE\", \"discountType\": \"PERCENTAGE\"}}}");
            await Open("Personalização", email);
            // Tab 1 of TabDocumentsGroup holds the protest settings. Turning the switch on and
            // typing 5 must be sent together when saved.
            string screen = app.Run("item TabDocumentsGroup 1", "check switchProtest", "type protestValueText 5", "menu actionSave");

            Assert.Contains("toast: \"Alterações salvas\"", screen);
            var saved = app.Server.Store.Get("api/v2/boletoInfo", new JsonObject()).Item2;
            // Both the day count and the protest message flag must reach the server.
            Assert.Equal("5 true", $"{saved["daysToProtest"]} {saved["showNotarialProtestMessage"]}");
            Assert.Empty(Device.TakeErrors());
        }

        /// <summary>
        /// The same active SMS device JSON is reused in the account config, the device list and
        /// each critical-action group, so the tests see one consistent device.
        /// </summary>
        const string SmsDevice = "{\"id\": \"d1\", \"type\": \"SMS_TOKEN\", \"status\": \"ACTIVE\", \"phoneNumber\": \"11987654321\"}";

        [Fact]
        public async Task J43_DeleteAccount()
        {
            // An account with an SMS authorization device: the server holds it in the config and the device list,
            // and groups the disable request into a critical action to authorize.
            app.Install();
            string email = app.SeedUser();
            // The last character of AccountConfig is cut off so that more properties can go inside
            // the same object, and the "}" after them closes it again. This relies on
            // AccountConfig ending with its closing brace.
            app.Seed("{\"api/v2/account/getAccountConfig\": " + AppFixture.AccountConfig[..^1] + ", \"hasCriticalActionConfig\": true, \"authorizationDevice\": " + SmsDevice + "}, "
                + "\"api/v2/authorizationDevice/\": {\"activeDevice\": " + SmsDevice + "}, \"api/v3/account/validateIfAccountCanBeDisabled\": {}, "
                + "\"api/v2/criticalActions/group\": {\"data\": [{\"id\": \"7\", \"authorizationKey\": \"k7\"}]}}");
            await Open("Encerrar conta", email);
            // All three checkboxes and a reason are needed before the second continue. The
            // "positive" click confirms the closing dialog.
            string screen = app.Run("click continueButton", "check checkbox1", "check checkbox2", "check checkbox3", "type excludeReasonText Vou parar", "click continueButton", "click positive");
            // The device's phone number is shown formatted on the authorization screen.
            Assert.Contains("Celular (11) 98765-4321", screen);
            // The first click asks for the code and the second sends the typed code.
            app.Run("click activity_delete_account_authorization_continue_button", "type activity_delete_account_authorization_activity_code 123456", "click activity_delete_account_authorization_continue_button");

            // The reason typed on the form must arrive in the disable request.
            Assert.Equal("Vou parar", (string)app.Server.Store.Get("api/v3/account/disableAccount", new JsonObject()).Item2["data"][0]["excludeReason"]);
            var validated = app.Server.Store.Get("api/v2/criticalActions/validate", new JsonObject()).Item2["data"][0];
            // The validation must carry the authorization key of the group the server made, "k7",
            // along with the typed code.
            Assert.Equal("k7 123456", $"{validated["authorizationKey"]} {validated["code"]}");
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public async Task J44_TokenAppCode()
        {
            // A new account without an authorization device sets the token app up on this phone; the
            // server holds the device's secret and, once activated, lists it as the active device.
            const string Secret = "JBFHX9CSUMMI2IFV", TokenDevice = "{\"id\": \"d9\", \"type\": \"MOBILE_APP_TOKEN\", \"status\": \"ACTIVE\", \"secretKey\": \"" + Secret + "\"}";
            app.Install();
            string email = app.SeedUser();
            // The config has critical actions but no authorization device. Activating the code
            // returns the token device with its secret, and a null update request means no device
            // change is pending.
            app.Seed("{\"api/v2/account/getAccountConfig\": " + AppFixture.AccountConfig[..^1] + ", \"hasCriticalActionConfig\": true}, "
                + "\"api/v2/criticalActionConfig\": {\"transfer\": true}, \"api/v2/accountValidateActivationCode\": {\"authorizationDevice\": " + TokenDevice + "}, "
                + "\"api/v2/authorizationDeviceUpdateRequest/\": null}");
            await Open("Token SMS", email);
            // Transfers are seeded as protected, and the switch shows that as checked.
            Assert.Contains("transferCriticalActionConfigSwitch CriticalActionConfigSwitch \"Transferências\" [x]", app.Screen);
            // A phone number and its SMS code are sent. The server then answers the activation
            // with the token device.
            app.Run("click configureTokenAppButton", "type edit_text_phone 11987654321", "click button_proceed", "type edit_text_code 123456", "click button_proceed");
            string screen = app.Run("click button_proceed", "click tokenAppCodeIntroductionProceedButton");

            // A TOTP generator is built from the same secret the server handed out. The OtpNet
            // defaults use 30-second steps.
            var totp = new OtpNet.Totp(OtpNet.Base32Encoding.ToBytes(Secret));
            string code = ((TextView)Device.Find("tokenAppCodeText")).Text;
            // The code shown may belong to the current 30-second window or the previous one. This
            // way a code read just after a step boundary still matches.
            Assert.Contains(code, new[] { totp.ComputeTotp(), totp.ComputeTotp(System.DateTime.UtcNow.AddSeconds(-30)) });
            // The asterisk in the tabs line marks the selected tab, which here is the code tab.
            Assert.Contains("tabs: *CÓDIGO", screen);
            // The token app is now the account's authorization device: the protected actions can be switched.
            Assert.Contains("\"Transferências\" [x]\n", app.Run("item tl_content 1"));
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public async Task J45_AuthorizePendingCriticalAction()
        {
            // The server holds a transfer waiting in a pending group (7) with the SMS code it sent for it, and a
            // bank account change in another (8).
            app.Install();
            string email = app.SeedUser();
            // There are three pending groups: 7 holds the transfer and its code, 8 the bank
            // account change, and 9 the account shutdown. Authorizing 7 returns AUTHORIZED. Trying
            // 9 returns PENDING with 2 attempts left.
            app.Seed("{\"api/v2/account/getAccountConfig\": " + AppFixture.AccountConfig[..^1] + ", \"hasCriticalActionConfig\": true, \"authorizationDevice\": " + SmsDevice + "}, "
                + "\"api/v2/authorizationDevice/\": {\"activeDevice\": " + SmsDevice + "}, \"api/v2/authorizationDeviceUpdateRequest/\": null, \"api/v2/criticalActionConfig\": {\"transfer\": true}, "
                + "\"api/v2/criticalActions\": [{\"id\": \"7\", \"status\": \"PENDING\", \"authorizationToken\": \"654321\"}, {\"id\": \"8\", \"status\": \"PENDING\"}, {\"id\": \"9\", \"status\": \"PENDING\"}], "
                + "\"api/v2/criticalActions/9/authorize/new\": {\"status\": \"PENDING\", \"remainingAuthorizationAttempts\": 2}, "
                + "\"api/v2/criticalActions/7/authorize/checks\": {\"authorizationToken\": \"Código inválido\"}, \"api/v2/criticalActions/7/authorize/new\": {\"status\": \"AUTHORIZED\"}, "
                + "\"api/v2/criticalActions/list\": {\"object\": \"list\", \"data\": [{\"id\": \"31\", \"type\": \"TRANSFER\", \"status\": \"PENDING\", \"description\": \"Transferência para Bia\", "
                + "\"group\": {\"id\": \"7\", \"status\": \"PENDING\", \"authorizationDevice\": " + SmsDevice + "}}, {\"id\": \"32\", \"type\": \"BANK_ACCOUNT_UPDATE\", \"status\": \"PENDING\", "
                + "\"description\": \"Alteração da conta bancária\", \"group\": {\"id\": \"8\", \"status\": \"PENDING\", \"authorizationDevice\": " + SmsDevice + "}}, {\"id\": \"33\", \"type\": \"ACCOUNT_DISABLE\", "
                + "\"status\": \"PENDING\", \"description\": \"Desativação da conta\", \"group\": {\"id\": \"9\", \"status\": \"PENDING\", \"authorizationDevice\": " + SmsDevice + "}}], "
                + "\"extraData\": [{\"authorizationDevice\": " + SmsDevice + ", \"pendingOrAwaitingAuthorizationActionsCount\": 2}]}}");
            await Open("Token SMS", email);
            // Tab 1 lists the pending actions.
            string screen = app.Run("item tl_content 1");
            Assert.Contains("\"Transferência para Bia\"", screen);
            // Authorizing with the code field empty only warns, so it can be asserted before any
            // request is made.
            Assert.Contains("snackbar_body_text=\"Informe o código\"", app.Run("click btnGroupAndAuthorize#1"));
            // The "#1" suffix is used for both the code field and the button, so the code goes to
            // the same group the button authorizes.
            screen = app.Run("type edtAuthenticationCode#1 654321", "click btnGroupAndAuthorize#1");

            // The authorized group leaves the pending list; so does the one cancelled.
            Assert.Equal("AUTHORIZED", (string)app.Server.Store.Get("api/v2/criticalActions/7", new JsonObject()).Item2["status"]);
            Assert.DoesNotContain("\"Transferência para Bia\"", screen);
            // With group 7 gone, the cancel is expected to remove the bank account change group.
            screen = app.Run("click btnCancelGroup");
            Assert.Contains("snackbar_body_text=\"Autorização cancelada\"", screen);
            Assert.DoesNotContain("\"Alteração da conta bancária\"", screen);
            // A code the server answers with the account's shutdown still pending keeps the user logged in.
            Assert.StartsWith("activity: NavigationActivity", app.Run("type edtAuthenticationCode#1 000000", "click btnGroupAndAuthorize#1"));
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public async Task J40_AccountDocuments()
        {
            // A new account's identity document to send: a file is picked and sent.
            app.Install();
            string email = app.SeedUser();
            // One group is seeded with one PENDING identity document and no files, so there is
            // exactly one item to attach to.
            app.Seed("{\"api/v2/documentation/\": {\"customerDocumentGroups\": [{\"id\": \"g1\", \"type\": \"ASAAS_ACCOUNT_OWNER\", \"title\": \"Titular da conta\", \"customerDocuments\": "
                + "[{\"object\": \"document\", \"id\": \"doc1\", \"type\": \"IDENTIFICATION\", \"status\": \"PENDING\", \"title\": \"Documento de identidade\", \"description\": \"RG\\nCNH\", \"files\": []}]}]}}");
            await Open("Documentos", email);
            Assert.Contains("LabelStatus TextView \"Pendente\"", app.Screen);
            // A real file is written under the temp directory so that the file command has
            // something to pick and upload.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rg-ana.pdf");
            System.IO.File.WriteAllText(path, "%PDF-1.4");
            // The group's first item is opened and the attachment is added. Option 2 of the dialog
            // picks a file, and the file command supplies its path.
            app.Run("item LayoutDocumentGroupItems 0", "click addAttachmentView", "item dialog 2", "file " + path);
            // The sent file's row shows its name and its status, no longer "Enviando".
            Assert.Matches("statusText TextView \"Anexado\"[^\"]*fileName TextView \"rg-ana.pdf\"", app.Screen);
            string screen = app.Run("click finalizeButton");

            Assert.StartsWith("activity: NavigationActivity", screen);
            // Assert.Single fails unless exactly one temporary file was uploaded.
            var file = Assert.Single(app.Server.Store.Get("api/v2/temporaryFile", new JsonObject()).Item2["data"].AsArray());
            var sent = app.Server.Store.Get("api/v2/documentation", new JsonObject()).Item2;
            // The submission must name the document and list only the id of the uploaded temporary
            // file, as a JSON array.
            Assert.Equal($"doc1 IDENTIFICATION [\"{file["id"]}\"]", $"{sent["documentId"]} {sent["documentType"]} {sent["temporaryFileList"].ToJsonString()}");
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public async Task J46_ChangeAuthorizationDevice()
        {
            // An SMS device that may stay the authorization device: a new phone, its SMS code, then the selfie, taken and confirmed.
            app.Install();
            string email = app.SeedUser();
            // The account may keep using SMS as its authorization device. Validating the SMS token
            // returns COMPLETED, and the pending list is empty.
            app.Seed("{\"api/v2/account/getAccountConfig\": " + AppFixture.AccountConfig[..^1] + ", \"hasCriticalActionConfig\": true, \"canUseSmsTokenAsAuthorizationDevice\": true, \"authorizationDevice\": " + SmsDevice + "}, "
                + "\"api/v2/authorizationDevice/\": {\"activeDevice\": " + SmsDevice + "}, \"api/v2/authorizationDeviceUpdateRequest/\": null, \"api/v2/criticalActionConfig\": {}, "
                + "\"api/v2/authorizationDeviceUpdateRequest/validateAuthorizationToken/new\": {\"status\": \"COMPLETED\"}, "
                + "\"api/v2/criticalActions/list\": {\"object\": \"list\", \"data\": [], \"extraData\": [{\"authorizationDevice\": " + SmsDevice + ", \"pendingOrAwaitingAuthorizationActionsCount\": 0}]}}");
            await Open("Token SMS", email);
            // The dialog is declined with "negative". A seven-digit number is refused with a field
            // error and does not move to the next step.
            Assert.Contains("hint \"Celular\" error \"É necessário informar um número válido\"", app.Run("click changeDeviceButton", "click negative", "type phoneNumberText 1191234", "click nextStepButton"));
            // The full eleven-digit number is accepted, and its SMS code completes validation.
            app.Run("type phoneNumberText 11912345678", "click nextStepButton", "type validationCodeText 123456", "click nextStepButton");
            Assert.Contains("grave um vídeo selfie", app.Screen);
            // Continuing from the selfie instructions opens the selfie activity.
            Assert.StartsWith("activity: DeviceUpdateRequestSelfieActivity", app.Run("click nextStepButton", "click device_update_request_btn_continue"));
            Assert.Contains("\"A selfie ficou boa?\"", app.Run("click fl_take_preview"));
            Assert.Contains("snackbar_body_text=\"Sua solicitação foi enviada para análise, você terá retorno em até 1 dia útil.\"", app.Run("click btn_confirm_preview"));

            var device = app.Server.Store.Get("api/v2/authorizationDeviceUpdateRequest/saveSmsTokenAuthorizationDevice", new JsonObject()).Item2["data"][0];
            var validated = app.Server.Store.Get("api/v2/authorizationDeviceUpdateRequest/validateAuthorizationToken", new JsonObject()).Item2["data"][0];
            var request = app.Server.Store.Get("api/v2/authorizationDeviceUpdateRequest", new JsonObject()).Item2;
            // The validation must point at the id of the device the app just saved, with the typed
            // code. The request must be awaiting approval with the new phone. The ?[] makes a
            // missing device print as empty, so the assertion fails instead of throwing.
            Assert.Equal($"11912345678 {device["id"]} 123456 AWAITING_APPROVAL 11912345678", $"{device["phoneNumber"]} {validated["authorizationDeviceId"]} {validated["authorizationToken"]} {request["status"]} {request["authorizationDevice"]?["phoneNumber"]}");
            Assert.Empty(Device.TakeErrors());
        }

        /// <summary>
        /// The server store is asked directly, without the app. It returns true only when the login
        /// answers with status 200.
        /// </summary>
        bool LogsIn(string email, string password) =>
            app.Server.Store.LogIn(GarmeroApi.ApiServer.UserPath, new JsonObject { ["username"] = email, ["password"] = password }).Item1 == 200;

        /// <summary>
        /// A field counts as warned when its support background tint list is set. Find must return
        /// an AppCompatEditText, or the cast throws.
        /// </summary>
        static bool Warns(string id) => ((AndroidX.AppCompat.Widget.AppCompatEditText)Device.Find(id)).SupportBackgroundTintList != null;
    }
}
