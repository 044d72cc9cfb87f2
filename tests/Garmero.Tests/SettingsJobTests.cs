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
    [Collection("Core")]
    public class SettingsJobTests
    {
        readonly AppFixture app;

        public SettingsJobTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>Logs a new user in, boots and opens Configurações > <paramref name="title"/>; returns the user's e-mail.</summary>
        async Task<string> Open(string title, string email = null)
        {
            if (email == null)
            {
                app.Install();
                email = app.SeedUser();
            }
            await app.LogIn(email);
            app.Boot();
            Device.TakeErrors();
            app.Run("menu home");
            app.Run("item nav_tab_list " + Row("nav_tab_list", "Configurações"));
            app.Run("item subList " + Row("subList", title));
            return email;
        }

        static int Row(string list, string title) => ((ViewGroup)Device.Find(list)).Children
            .Select(row => (row.FindViewById(Resource.Id.texto) as TextView)?.Text).ToList().IndexOf(title);

        [Fact]
        public async Task J42_ChangePassword()
        {
            string email = await Open("Senha");
            string screen = app.Run("type currentPasswordText " + AppFixture.Password, "type newPasswordText Nova#4567", "type repeatNewPasswordText Nova#4567", "click changePasswordButton");

            Assert.Contains("toast: \"Senha alterada com sucesso.\"", screen);
            Assert.True(LogsIn(email, "Nova#4567"));
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public async Task J42_ConfirmationThatDiffersOrWrongCurrentPasswordIsRefused()
        {
            string email = await Open("Senha");
            app.Run("type currentPasswordText " + AppFixture.Password, "type newPasswordText Nova#4567", "type repeatNewPasswordText Nova#4568", "click changePasswordButton");
            Assert.True(Warns("repeatNewPasswordText"));

            app.Run("type currentPasswordText errada1", "type repeatNewPasswordText Nova#4567", "click changePasswordButton");
            Assert.True(Warns("currentPasswordText"));
            Assert.True(LogsIn(email, AppFixture.Password));
        }

        const string F = "information_commercial_fragment_";

        [Fact]
        public async Task J38_CommercialInformation()
        {
            app.Install();
            string email = app.SeedUser();
            app.Seed("{\"api/v3/account/getCommercialInfo\": {\"personType\": \"FISICA\", \"status\": \"PENDING\", \"email\": \"" + email + "\"}, "
                + "\"api/v2/postalCode\": {\"success\": true, \"postalCode\": {\"postalCode\": \"01310100\", \"cityId\": \"1\", \"address\": \"Avenida Paulista\", \"province\": \"Bela Vista\"}}, "
                + "\"api/v2/city\": [{\"id\": \"1\", \"name\": \"São Paulo\", \"state\": \"SP\"}], "
                + "\"api/v2/businessActivity\": [{\"object\": \"businessActivity\", \"name\": \"Aulas\", \"type\": \"SERVICE\"}]}");
            await Open("Minha conta", email);
            string screen = app.Run("type " + F + "text_cpf 52998224725", "type " + F + "text_birthDate 10051990", "type " + F + "text_name Ana Teste",
                "type " + F + "text_mobilePhone 11987654321", "type " + F + "text_postalCode 01310100", "type " + F + "text_addressNumber 1000",
                "click " + F + "business_activity_search_view", "item search_view_recycler 0", "menu 0");

            Assert.Contains("snackbar: snackbar_body_text=\"Alteração salva com sucesso\"", screen);
            var saved = app.Server.Store.Get("api/v3/account/saveProviderInfo", new JsonObject()).Item2["data"][0];
            Assert.Equal("52998224725", (string)saved["cpfCnpj"]);
            Assert.Equal("Ana Teste", (string)saved["name"]);
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public async Task J39_BankAccount()
        {
            app.Install();
            string email = app.SeedUser();
            app.Seed("{\"api/v3/account/getCommercialInfo\": {\"personType\": \"FISICA\", \"status\": \"APPROVED\", \"cpfCnpj\": \"52998224725\", \"name\": \"Ana Teste\", \"email\": \"" + email + "\"}, "
                + "\"api/v2/bank\": [{\"code\": \"001\", \"name\": \"Banco do Brasil\"}]}");
            await Open("Minha conta", email);
            string screen = app.Run("item fragment_tabbedhost_with_customtoolbar_innerTabLayout 1", "click informationPersonalAddButton2", "type agencyText 1234", "type agencyDigitText 5", "type accountText 12345", "type accountDigitText 6", "type accountNameText Conta Ana", "select bankSpinner 2", "menu actionSave");
            Assert.Contains("snackbar: snackbar_body_text=\"Conta bancária adicionada com sucesso\"", screen);
            var saved = app.Server.Store.Get("api/v2/bankAccountInfo", new JsonObject()).Item2["data"][0];
            Assert.Equal("1234-5 12345-6 Conta Ana", $"{saved["agency"]}-{saved["agencyDigit"]} {saved["account"]}-{saved["accountDigit"]} {saved["accountName"]}");
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public async Task J41_BoletoAppearance()
        {
            app.Install();
            string email = app.SeedUser();
            app.Seed("{\"api/v2/boletoInfo\": {\"boletoInfo\": {}, \"paymentConfig\": {\"daysToProtest\": 0}, \"interestConfig\": {\"fineType\": \"PERCENTAGE\", \"discountType\": \"PERCENTAGE\"}}}");
            await Open("Personalização", email);
            string screen = app.Run("item TabDocumentsGroup 1", "check switchProtest", "type protestValueText 5", "menu actionSave");

            Assert.Contains("toast: \"Alterações salvas\"", screen);
            var saved = app.Server.Store.Get("api/v2/boletoInfo", new JsonObject()).Item2;
            Assert.Equal("5 true", $"{saved["daysToProtest"]} {saved["showNotarialProtestMessage"]}");
            Assert.Empty(Device.TakeErrors());
        }

        const string SmsDevice = "{\"id\": \"d1\", \"type\": \"SMS_TOKEN\", \"status\": \"ACTIVE\", \"phoneNumber\": \"11987654321\"}";

        [Fact]
        public async Task J43_DeleteAccount()
        {
            // An account with an SMS authorization device: the server holds it in the config and the device list,
            // and groups the disable request into a critical action to authorize.
            app.Install();
            string email = app.SeedUser();
            app.Seed("{\"api/v2/account/getAccountConfig\": " + AppFixture.AccountConfig[..^1] + ", \"hasCriticalActionConfig\": true, \"authorizationDevice\": " + SmsDevice + "}, "
                + "\"api/v2/authorizationDevice/\": {\"activeDevice\": " + SmsDevice + "}, \"api/v3/account/validateIfAccountCanBeDisabled\": {}, "
                + "\"api/v2/criticalActions/group\": {\"data\": [{\"id\": \"7\", \"authorizationKey\": \"k7\"}]}}");
            await Open("Encerrar conta", email);
            string screen = app.Run("click continueButton", "check checkbox1", "check checkbox2", "check checkbox3", "type excludeReasonText Vou parar", "click continueButton", "click positive");
            Assert.Contains("Celular (11) 98765-4321", screen);
            app.Run("click activity_delete_account_authorization_continue_button", "type activity_delete_account_authorization_activity_code 123456", "click activity_delete_account_authorization_continue_button");

            Assert.Equal("Vou parar", (string)app.Server.Store.Get("api/v3/account/disableAccount", new JsonObject()).Item2["data"][0]["excludeReason"]);
            var validated = app.Server.Store.Get("api/v2/criticalActions/validate", new JsonObject()).Item2["data"][0];
            Assert.Equal("k7 123456", $"{validated["authorizationKey"]} {validated["code"]}");
            Assert.Empty(Device.TakeErrors());
        }

        bool LogsIn(string email, string password) =>
            app.Server.Store.LogIn(GarmeroApi.ApiServer.UserPath, new JsonObject { ["username"] = email, ["password"] = password }).Item1 == 200;

        static bool Warns(string id) => ((AndroidX.AppCompat.Widget.AppCompatEditText)Device.Find(id)).SupportBackgroundTintList != null;
    }
}
