// Test fixture: boots the app on the Android stand-in the way examples/Start does, against the
// server stand-in ServerFixture started (both are fixtures of the "Core" collection).
using System;
using System.Text.Json.Nodes;
using JsonObject = System.Text.Json.Nodes.JsonObject;
using System.Threading.Tasks;
using Android.Host;
using Garmero.Core;
using Xunit;

namespace Garmero.Tests
{
    /// <summary>
    /// In a test of [Collection("Core")] taking AppFixture app:
    /// <code>
    /// app.Install();                                   // fresh install, nobody logged in
    /// var email = app.SeedUser();                      // a user the server holds, onboarded
    /// await app.LogIn(email, "Senha#123");             // optional: the session the app would keep
    /// app.Boot(); app.Run("type emailText a@b.c", "click btnLogin");
    /// Assert.Contains("activity: NavigationActivity", app.Screen);
    /// </code>
    /// </summary>
    public class AppFixture
    {
        public const string Password = "Senha#123";

        /// <summary>A new account's registration review, as the server gives it.</summary>
        public const string RegisterStatus = "{\"commercialInfoStatus\": \"PENDING\", \"bankAccountInfoStatus\": \"PENDING\", \"documentStatus\": \"PENDING\", \"generalApproval\": \"PENDING\"}";

        /// <summary>The config a new account has on the server (api/v2/account/getAccountConfig).</summary>
        public const string AccountConfig = "{\"garmeroCardConfig\": {\"garmeroCardDisabled\": true}, \"thirdPartyAuthentication\": {}, \"feeConfig\": {}, \"pixConfig\": {}, "
            + "\"creditBureauReportConfig\": {}, \"customerFeature\": {}, \"paymentDunningConfig\": {}, \"invoiceConfig\": {}, \"anticipationPromotionInfo\": {}, \"bankSlipFee\": {}, \"customerRegisterStatus\": " + RegisterStatus + "}";

        /// <summary>A new account's home summary (api/v2/home): no balance, no charges.</summary>
        public const string Home = "{\"accountBalance\": 0, \"dashboardStatistics\": {}, \"registerStatus\": " + RegisterStatus + "}";

        public ServerFixture Server => ServerFixture.Current;

        public string Screen => Device.Screen();

        /// <summary>
        /// A fresh install against an empty server: no screens, no stored preferences or session, no records.
        /// </summary>
        public void Install()
        {
            Server.Store.Clear();
            Device.Reset(true);
            // The user allows what the app asks (phone state is asked at the first log-in: the
            // plain device has no DRM id); camera, location etc. still answer unavailable.
            Device.GrantPermissions = true;
            AppSharedSettings.ClearCurrentUser();
            SharedSettings.ClearAppSettings();
        }

        /// <summary>
        /// Records the server already holds, as with --seed FILE: JSON of path => records.
        /// </summary>
        public void Seed(string json)
        {
            Server.Store.Seed(JsonNode.Parse(json).AsObject());
        }

        /// <summary>
        /// Adds a user to the server's users (password in plain text, as a seed gives it) and the
        /// account records the app reads at start: its modules, its config and, with
        /// <paramref name="onboarded"/>, its sign-up as completed. Returns its new e-mail.
        /// </summary>
        public string SeedUser(bool onboarded = true, string password = Password)
        {
            string email = "u" + Guid.NewGuid().ToString("N").Substring(0, 12) + "@example.com";
            var modules = new JsonArray("admin", "financial", "commercial", "config");
            Server.Store.Post(GarmeroApi.ApiServer.UserPath, new JsonObject
            {
                ["email"] = email,
                ["password"] = password,
                ["name"] = "Ana Teste",
                ["modules"] = modules.DeepClone(),
            });
            Server.Store.Seed(new JsonObject
            {
                ["api/v2/externalOnboarding/isCompleted"] = new JsonObject { ["isCompleted"] = onboarded },
                ["api/v2/user/getModulePermission"] = new JsonObject { ["modules"] = modules },
                ["api/v2/account/getAccountConfig"] = JsonNode.Parse(AccountConfig),
                ["api/v2/home"] = JsonNode.Parse(Home),
            });
            return email;
        }

        /// <summary>
        /// Logs in through Core and keeps the session as the app's log-in does (LoginRegisterUtils.SaveUserData).
        /// </summary>
        public async Task<LoginRegisterModel> LogIn(string email, string password = Password)
        {
            var reply = await ApiUserActions.Login(email, password);
            Assert.True(reply.GetResponse(out LoginRegisterModel model), reply.ErrorMessage);
            AppSharedSettings.CurrentUser = CurrentUserModel.Create(model);
            UserSharedSettings.Modules = model.FormattedModules;
            UserSharedSettings.AbTests = model.AbTests;
            UserSharedSettings.LastLoginDate = DateFormat.GetDateWithTime();
            return model;
        }

        /// <summary>
        /// Starts the app (a new process) from its launcher and returns the screen.
        /// </summary>
        public string Boot()
        {
            // A new process: the app's own lists of open screens start empty.
            Garmero.Droid.BaseCompatActivity.OpenedActivities.Clear();
            Garmero.Droid.GarmeroAndroid.NavigationActivityInstance = null;
            Device.Boot(typeof(Garmero.Droid.GarmeroAndroid));
            return Screen;
        }

        /// <summary>
        /// Runs start-program commands (type ID TEXT, click ID, menu ID, back …) and returns the screen.
        /// </summary>
        public string Run(params string[] commands)
        {
            foreach (var command in commands)
            {
                Assert.True(Device.Execute(command), "unknown command: " + command);
            }
            return Screen;
        }
    }
}
