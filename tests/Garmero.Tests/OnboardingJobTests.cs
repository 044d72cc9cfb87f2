// Jobs of sign-in, sign-up and account setup (J02 rest, J03, J04, J05, J08).
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Xunit;

namespace Garmero.Tests
{
    /// <summary>
    /// The "Core" collection gives these tests the shared ServerFixture and AppFixture, so they run
    /// one after another with the other Core tests and see the same server store and app settings.
    /// </summary>
    [Collection("Core")]
    public class OnboardingJobTests
    {
        /// <summary>
        /// The sign-up's forward control: each step is left by clicking it, so one Next in a
        /// command list moves the flow one screen on.
        /// </summary>
        const string Next = "click external_onboarding_right_correct_layout";

        // What the server holds before a sign-up: what it gives new users, its registries and lists.
        internal const string Server = @"{""api/v2/user/save"": {""modules"": [""admin"", ""financial"", ""commercial"", ""config""]},
            ""api/v2/externalOnboarding/validateIfCpfCnpjCanBeUsed"": {""canCpfCnpjBeUsed"": true},
            ""api/v2/externalOnboarding/saveCommercialInfo"": {""isBusinessActivityRequired"": true},
            ""api/v2/externalOnboarding/shouldRequestCustomerDocuments"": {""shouldRequestCustomerDocuments"": true},
            ""api/v2/externalOnboarding/getPendingCustomerDocuments"": {""pendingDocuments"": [{""type"": ""IDENTIFICATION""}]},
            ""api/v2/revenueService/11222333000181"": {""companyNames"": [""Souza Modas Ltda"", ""Souza Roupas Ltda""]},
            ""api/v2/postalCode"": {""success"": true, ""postalCode"": {""postalCode"": ""01310100"", ""cityId"": ""1"", ""cityName"": ""São Paulo"", ""state"": ""SP"", ""address"": ""Avenida Paulista"", ""province"": ""Bela Vista""}},
            ""api/v2/businessActivity"": [{""object"": ""businessActivity"", ""name"": ""Roupas"", ""type"": ""PRODUCT""}],
            ""api/v2/bank"": [{""code"": ""001"", ""name"": ""Banco do Brasil""}]}";

        /// <summary>
        /// Shared by every test in the collection, so each test begins with app.Install() and seeds
        /// the server before app.Boot() or app.LogIn, never after.
        /// </summary>
        readonly AppFixture app;

        /// <summary>
        /// xUnit hands in the collection's one AppFixture, so state set through it here is also
        /// seen by the other tests of the "Core" collection.
        /// </summary>
        public OnboardingJobTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// The second argument of Store.Get filters the records, as the email object does in
        /// J02_LogInWithSmsCode; an empty object filters nothing, and Item2 is the JSON the tests
        /// then read by its data array or its fields.
        /// </summary>
        JsonNode Held(string path) => app.Server.Store.Get(path, new JsonObject()).Item2;

        [Fact]
        public void J02_GoogleCancelledThenPasswordRecovery()
        {
            app.Install();
            app.Boot();
            // Cancelling the Google sign-in must leave the user on LoginActivity with no error
            // raised on the device.
            Assert.StartsWith("activity: LoginActivity", app.Run("click external_onboarding_left_correct_layout", "click btnGoogle"));
            Assert.Empty(Android.Host.Device.TakeErrors());
            app.Run("click forgotPasswordText", "type emailText maria@souza", "click sendButton");
            // An invalid address stays on the screen and is not sent.
            Assert.StartsWith("activity: ForgotPasswordActivity", app.Screen);
            Assert.Contains("hint \"E-mail\" error \"Email inválido\"", app.Screen);
            Assert.Contains("E-mail enviado", app.Run("type emailText maria@souza.com.br", "click sendButton"));
            // Only one forgot-password request reached the server: the earlier invalid address was
            // never sent, so a second record here would mean it was.
            Assert.Single(Held("api/v2/user/forgotPassword")["data"].AsArray());
        }

        [Fact]
        public void J02_LogInWithSmsCode()
        {
            app.Install();
            var email = app.SeedUser();
            // The account has a second factor: the server holds its phone and the code it sent.
            var user = (JsonObject)app.Server.Store.Get(GarmeroApi.ApiServer.UserPath, new JsonObject { ["email"] = email }).Item2["data"][0];
            // Posting with the user's id adds the SMS second factor and the code 482913 that the
            // second attempt below types; 111111 is what the server refuses.
            app.Server.Store.Post(GarmeroApi.ApiServer.UserPath, new JsonObject { ["id"] = user["id"].ToString(),
                ["mfaInfo"] = new JsonObject { ["id"] = "mfa-1", ["type"] = "SMS", ["mobilePhone"] = "11987654321" }, ["mfaCode"] = "482913" });
            app.Boot();
            // The phone is stored as the digits 11987654321; the log-in screen shows it as (11)
            // 98765-4321, which is what this assertion waits for.
            Assert.Contains("(11) 98765-4321", app.Run("click external_onboarding_left_correct_layout", "type emailText " + email,
                "type passwordText " + AppFixture.Password, "click btnLogin"));
            // A wrong code is refused by the server.
            Assert.StartsWith("activity: MfaCodeValidationActivity", app.Run("type code_edit_text 111111", "click confirm_code_button"));
            Assert.StartsWith("activity: NavigationActivity", app.Run("type code_edit_text 482913", "click confirm_code_button"));
        }

        [Fact]
        public async Task J02_CommunityAppLogsInWithGarmero()
        {
            app.Install();
            // The user is logged in before the token reply is seeded and before the boot, so the
            // community request finds a session.
            await app.LogIn(app.SeedUser());
            // The server gives each token it generates to the community app.
            app.Seed("{\"api/v2/community/generateUserAuthToken/new\": {\"authToken\": \"tok-ana\"}}");
            app.Boot();
            // Another app asks for a log-in with its access token.
            var intent = new Android.Content.Intent(Android.Host.Device.Application, typeof(Garmero.Droid.Views.Community.Activities.CommunityLoginActivity));
            intent.PutExtra("access_token", "<COMMUNITY_ACCESS_TOKEN>");
            // The activity is started from a bare intent, as a launch by another app would be,
            // instead of through the app's own screens.
            Android.Host.Device.StartActivity(null, intent, -1, null);
            Assert.Contains("Permitir login com Garmero", app.Run("screen"));
            // The user allows it: the token is asked of the server and handed back as the screen closes.
            Assert.StartsWith("activity: NavigationActivity", app.Run("click positive"));
            // Exactly one token request: allowing the log-in asked the server once.
            Assert.Single(Held("api/v2/community/generateUserAuthToken")["data"].AsArray());
        }

        [Fact]
        public async Task J03_ReturnAsksPasswordAgain()
        {
            app.Install();
            await app.LogIn(app.SeedUser());
            // The account's configuration, kept from the last session, asks for it.
            Garmero.Core.UserSharedSettings.AccountConfig = new Garmero.Core.AccountConfigModel { ShouldRequestFingerprint = true };
            // Fingerprint log-in was on; this device has no fingerprint reader: it is turned off and only the password is asked.
            Garmero.Core.UserSharedSettings.AuthenticationWithFingerprintEnabled = true;

            // Boot returns the first screen; ShouldRequestFingerprint in the kept config is what
            // brings AuthenticationActivity up instead of the home.
            Assert.StartsWith("activity: AuthenticationActivity", app.Boot());
            Assert.DoesNotContain("layout_fingerprint", app.Screen);
            Assert.Contains("tvForgotPassword CustomTextView \"Esqueci minha senha\"", app.Screen);
            // The boot itself turned the setting off, because the device has no reader.
            Assert.False(Garmero.Core.UserSharedSettings.AuthenticationWithFingerprintEnabled);
            // A wrong password keeps the user on the screen with the error; only the fixture's
            // password opens the home.
            Assert.Contains("Senha incorreta", app.Run("type input_password senha-errada", "click crossBtnProceed"));
            Assert.StartsWith("activity: NavigationActivity", app.Run("type input_password " + AppFixture.Password, "click crossBtnProceed"));
        }

        [Fact]
        public async Task J03_FingerprintLogIn()
        {
            app.Install();
            await app.LogIn(app.SeedUser());
            // The account asks for re-authentication; this device has a fingerprint reader with one enrolled finger (the start's --fingerprint).
            app.Seed("{\"api/v2/account/getAccountConfig\": " + AppFixture.AccountConfig.Replace("{\"garmeroCardConfig", "{\"shouldRequestFingerprint\": true, \"garmeroCardConfig") + "}");
            // Turns the device's reader on before the boot, so the app finds it and offers the
            // fingerprint switch.
            Android.Host.Device.Fingerprint = true;

            app.Boot();
            // Positions in the drawer and the sub-list reach the fingerprint setting; a row added
            // or moved above them makes these indices open something else.
            app.Run("menu home", "item nav_tab_list 14", "item subList 3");
            Assert.Contains("Acesso com digital habilitado com sucesso", app.Run("check fingerprintSwitch"));
            // Back in the app later: the finger is asked; another finger is refused, the enrolled one opens the home.
            Assert.Contains("Confirme sua digital", app.Boot());
            // "finger other" is a finger that is not enrolled; plain "finger" is the enrolled one.
            Assert.Contains("Digital não reconhecida", app.Run("finger other"));
            Assert.StartsWith("activity: NavigationActivity", app.Run("finger"));
            // Turning the switch off also asks the finger, which the next line gives.
            app.Run("menu home", "item nav_tab_list 14", "item subList 3", "check fingerprintSwitch");
            Assert.Contains("Acesso com digital desabilitado com sucesso", app.Run("finger"));
            // Off again, the re-authentication screen's fingerprint opens the activation steps: request, password and finger, success.
            Assert.StartsWith("activity: AuthenticationActivity", app.Boot());
            // The fingerprint row, its request, the password, then the finger prompt: the
            // activation runs inside the re-authentication screen.
            Assert.Contains("Confirme sua digital", app.Run("click layout_fingerprint", "click crossBtnProceed", "type input_password " + AppFixture.Password, "click crossBtnProceed"));
            Assert.StartsWith("activity: NavigationActivity", app.Run("finger", "click crossBtnProceed"));
            // The flag is back on only after the finger and the last proceed.
            Assert.True(Garmero.Core.UserSharedSettings.AuthenticationWithFingerprintEnabled);
        }

        [Fact]
        public async Task J08_HomeChecklistActivatesPhone()
        {
            app.Install();
            await app.LogIn(app.SeedUser());
            // shouldRequestAccountActivation puts the activation card on the home; registerStatus
            // comes from the fixture so the rest of the checklist is in its usual state.
            app.Seed("{\"api/v2/home\": {\"accountBalance\": 0, \"dashboardStatistics\": {}, \"shouldRequestAccountActivation\": true, \"registerStatus\": " + AppFixture.RegisterStatus + "}}");

            Assert.Contains("Ative sua conta", app.Boot());
            Assert.StartsWith("activity: ActivationActivity", app.Run("click account_no_verification_view/action_button"));
            // (11) 98765 has too few digits, so the phone screen refuses it.
            app.Run("type edit_text_phone (11) 98765", "click button_proceed");
            // A short number is refused on the phone, nothing is sent.
            Assert.Empty(Held("api/v2/accountActivationRequest")["data"].AsArray());
            Assert.Contains("Código de ativação", app.Run("type edit_text_phone (11) 98765-4321", "click button_proceed"));
            // The activation request keeps the phone formatted, while saveCommercialInfo in
            // J04_SignUpCompanyToPhoneCheck holds digits only.
            Assert.Equal("(11) 98765-4321", Held("api/v2/accountActivationRequest")["data"][0]["phone"].ToString());
        }

        [Fact]
        public async Task J08_HomeChecklistSendsIdentityPictureFromGallery()
        {
            app.Install();
            await app.LogIn(app.SeedUser());
            // Data and bank account approved; the identity document is still to be sent.
            app.Seed(@"{""api/v2/home"": {""accountBalance"": 0, ""dashboardStatistics"": {}, ""registerStatus"": {""commercialInfoStatus"": ""APPROVED"",
                ""bankAccountInfoStatus"": ""APPROVED"", ""documentStatus"": ""PENDING"", ""generalApproval"": ""PENDING""}}, ""api/v2/documentation"": {""customerDocumentGroups"": [
                {""id"": ""g1"", ""type"": ""ASAAS_ACCOUNT_OWNER"", ""title"": ""Titular da conta"", ""customerDocuments"": [{""id"": ""d1"", ""groupType"": ""ASAAS_ACCOUNT_OWNER"",
                ""type"": ""IDENTIFICATION"", ""status"": ""PENDING"", ""title"": ""Documento de identificação"", ""description"": ""RG ou CNH"", ""files"": []}]}]}}");
            // A picture file in the temp folder, named so that the upload's file field can be
            // checked by name.
            var picture = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rg-maria.png");
            // The picture's bytes come from a fixed base64 string.
            System.IO.File.WriteAllBytes(picture, System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));

            Assert.Contains("envie seus documentos", app.Boot());
            // The sheet's "Galeria" opens the system picker, which waits for the user's picture.
            Assert.Contains("picker: android.intent.action.OPEN_DOCUMENT image/*", app.Run("click account_no_verification_view/action_button",
                "item LayoutDocumentGroupItems 0", "click addAttachmentView", "item dialog 0"));
            // "file" answers the open system picker with the picture, then the upload is finished.
            app.Run("file " + picture, "click finalizeButton");

            // Assert.Single fails unless exactly one temporary file was uploaded, and returns it
            // for the checks below.
            var upload = Assert.Single(Held("api/v2/temporaryFile")["data"].AsArray());
            Assert.Equal("rg-maria.png", upload["file"].ToString());
            // Both parts are joined into one string: the document id d1 from the seed and the list
            // holding the uploaded file's id, for example d1 ["<upload id>"], so the documentation
            // save must point at that upload.
            Assert.Equal("d1 [\"" + upload["id"] + "\"]", Held("api/v2/documentation")["documentId"] + " " + Held("api/v2/documentation")["temporaryFileList"].ToJsonString());
        }

        [Fact]
        public void J04_SignUpCompanyToPhoneCheck()
        {
            app.Install();
            // Gives the server its replies for a sign-up: the company names, the postal code, the
            // activities and the banks.
            app.Seed(Server);
            app.Boot();
            // Terms, e-mail, then a password whose confirmation lacks the final 3.
            app.Run(Next, "click termsOfUseCheckbox", Next, "type emailText maria@souza.com.br", Next,
                "type passwordText segredo123", "type passwordConfirmationText segredo12");
            // A confirmation that differs is refused before anything is sent.
            Assert.Contains("A confirmação da senha não confere.", app.Run(Next));
            // Item 0 of the company names is the first seeded name, Souza Modas Ltda; item 2 of
            // the company types is the one saved as LIMITED; item 0 of the activities is Roupas,
            // the only one seeded.
            app.Run("type passwordConfirmationText segredo123", Next, "click juridicaView", Next,
                "type cnpj_text 11.222.333/0001-81", Next, "click company_name_text/selectLayout", "item cross_select_recyclerview 0",
                "click company_type_text/selectLayout", "item cross_select_recyclerview 2", Next, Next,
                "type external_onboarding_postal_code_step_postal_code 01310-100", Next,
                "type address_number_text 1000", Next, "click productsRadio", Next,
                "click productEditText/selectLayout", "item cross_select_recyclerview 0", Next,
                "type mobilePhoneEditText (11) 98765-4321", Next, "click skip_step_text");

            // Skipping the phone check still ends the sign-up, with a note that it can be done
            // later.
            Assert.Contains("Você pode validar seu celular depois.", app.Screen);
            // The user record is created with the e-mail typed on the first steps.
            Assert.Equal("maria@souza.com.br", Held("api/v2/user")["data"][0]["email"].ToString());
            var info = Held("api/v2/externalOnboarding/saveCommercialInfo");
            Assert.Equal("Souza Modas Ltda", info["company"].ToString());
            // The step views work on copies of the sign-up's data: the choices made on earlier steps reach the server.
            Assert.Equal("JURIDICA LIMITED", info["personType"] + " " + info["companyType"]);
            // The phone typed as (11) 98765-4321 is saved as digits only.
            Assert.Equal("11987654321", info["mobilePhone"].ToString());
        }

        [Fact]
        public void J04_SignUpIndividualToSmsCode()
        {
            app.Install();
            app.Seed(Server);
            // Adds the replies an individual needs: a valid birth date and the name the revenue
            // service gives for this CPF.
            app.Seed(@"{""api/v2/externalOnboarding/validateBirthDate"": {""isValidBirthDate"": true}, ""api/v2/revenueService/52998224725"": {""name"": ""Maria Souza""}}");
            app.Boot();
            // fisicaView chooses an individual, so the CPF and birth-date steps come where a
            // company's CNPJ steps came before.
            app.Run(Next, "click termsOfUseCheckbox", Next, "type emailText maria@souza.com.br", Next, "type passwordText segredo123",
                "type passwordConfirmationText segredo123", Next, "click fisicaView", Next, "type cpfText 529.982.247-25", Next);
            // An impossible date is refused on its screen.
            Assert.Contains("Por favor informe uma data de nascimento válida.", app.Run("type birthDateText 31/02/1990"));
            // The revenue service names the CPF's holder for the user to confirm.
            Assert.Contains("Maria Souza", app.Run("type birthDateText 10/05/1990", Next));
            // From the postal code on, the steps are the same as a company's, ending on the phone,
            // which is not skipped here.
            app.Run(Next, "type external_onboarding_postal_code_step_postal_code 01310-100", Next, "type address_number_text 1000", Next,
                "click productsRadio", Next, "click productEditText/selectLayout", "item cross_select_recyclerview 0", Next,
                "type mobilePhoneEditText (11) 98765-4321", Next);

            Assert.Contains("celular (11) 98765-4321", app.Screen);
            var info = Held("api/v2/externalOnboarding/saveCommercialInfo");
            // The masked CPF 529.982.247-25 is saved as 52998224725, and 10/05/1990 as 1990-05-10.
            Assert.Equal("52998224725 1990-05-10 Maria Souza", info["cpfCnpj"] + " " + info["birthDate"] + " " + info["name"]);
            // Not skipping the phone sends an activation request for it, formatted as typed.
            Assert.Equal("(11) 98765-4321", Held("api/v2/accountActivationRequest")["data"][0]["phone"].ToString());
        }

        [Fact]
        public async Task J04_ResumedSignUpWithoutPostalCodeAsksIt()
        {
            app.Install();
            app.Seed(Server);
            // SeedUser(false) gives a user whose sign-up the boot resumes, from what
            // getCustomerInfo returns.
            await app.LogIn(app.SeedUser(false));
            // commercialInfo has the person's data but no postalCode, so the address step has not
            // begun.
            app.Seed(@"{""api/v2/externalOnboarding/getCustomerInfo"": {""bankAccountInfo"": {}, ""commercialInfo"": {
                ""personType"": ""FISICA"", ""cpfCnpj"": ""52998224725"", ""name"": ""Maria Souza"", ""birthDate"": ""1990-05-10""}}}");

            // The address was never begun: the postal code is asked first, and its lookup fills the address.
            Assert.Contains("external_onboarding_postal_code_step_postal_code", app.Boot());
            // The postal code lookup fills in the street from the seeded reply.
            Assert.Contains("Avenida Paulista", app.Run("type external_onboarding_postal_code_step_postal_code 01310-100", Next));
        }

        [Fact]
        public async Task J05_ResumedSignUpSavesBankAccountThenSendsDocuments()
        {
            app.Install();
            app.Seed(Server);
            await app.LogIn(app.SeedUser(false));
            // Two pending documents replace the single one in Server, so both the document and the
            // selfie steps come up; commercialInfo is complete up to the address.
            app.Seed(@"{""api/v2/externalOnboarding/getPendingCustomerDocuments"": {""pendingDocuments"": [{""type"": ""IDENTIFICATION""}, {""type"": ""IDENTIFICATION_SELFIE""}]},
                ""api/v2/externalOnboarding/getCustomerInfo"": {""bankAccountInfo"": {}, ""commercialInfo"": {
                ""personType"": ""FISICA"", ""cpfCnpj"": ""52998224725"", ""name"": ""Maria Souza"", ""birthDate"": ""1990-05-10"",
                ""mobilePhone"": ""11987654321"", ""postalCode"": ""01310100"", ""address"": ""Avenida Paulista"", ""addressNumber"": ""1000"", ""province"": ""Bela Vista""}}}");

            // With commercial data complete, the resumed sign-up goes straight to the bank
            // account.
            Assert.Contains("Agora, cadastre a conta bancária", app.Boot());
            // Item 0 of the bank list is Banco do Brasil, the only bank seeded.
            app.Run(Next, "click corrente_radio", Next, "click bank_text/selectLayout", "item cross_select_recyclerview 0", Next,
                "click correntRadio", Next, "type agency_text 1234", "type account_text 56789", "type account_digit_text 0", Next);

            Assert.Contains("Conta bancária salva!", app.Screen);
            var account = Held("api/v2/bankAccountInfo")["data"][0];
            Assert.Equal("56789", account["account"].ToString());
            // The account's cpfCnpj comes from the resumed commercial info, not from a field on
            // the bank steps.
            Assert.Equal("52998224725", account["cpfCnpj"].ToString());
            // The open CNH is taken with the in-app camera, shown for confirmation and sent; then the selfie.
            Assert.Contains("seu documento aberto", app.Run(Next, Next, "click cnhRadio", Next));
            Assert.Contains("A foto ficou boa?", app.Run("click frame_take_preview"));
            Assert.Contains("Documento enviado!", app.Run("click button_confirm_preview"));
            Assert.Contains("seu rosto", app.Run(Next, Next));
            Assert.Contains("Selfie enviada!", app.Run("click frame_take_preview", "click button_confirm_preview"));
            Assert.Contains("Acessar o Garmero", app.Run(Next));
            // The server holds each picture sent, named by the document of its type.
            var files = Held("api/v2/temporaryFile")["data"].AsArray();
            var documents = Held("api/v2/documentation")["data"].AsArray();
            // One upload for each of the two pending documents.
            Assert.Equal(2, files.Count);
            Assert.Equal("IDENTIFICATION_SELFIE", documents[1]["documentType"].ToString());
            // Files and documents are paired by order, the identification first and the selfie
            // second, so each document must list the publicId of the upload sent for it.
            for (int i = 0; i < 2; i++)
                Assert.Equal(files[i]["publicId"].ToString(), documents[i]["temporaryFileList"][0].ToString());
        }
    }
}
