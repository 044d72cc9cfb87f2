// Core's jobs (sign-up/log-in, customers, 401 handling) against the server stand-in, and the README's start.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Android.Host;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid;
using Xunit;

namespace Garmero.Tests
{
    /// <summary>
    /// Tests in the "Core" collection share its ServerFixture and AppFixture, and xUnit runs them
    /// one at a time, so records one test leaves in the server's store stay there until a test
    /// calls app.Install, which clears it.
    /// </summary>
    [Collection("Core")]
    public class CoreJobTests
    {
        readonly ServerFixture server;
        readonly AppFixture app;

        /// <summary>
        /// xUnit passes in the collection's fixture instances by their types, and every test in the
        /// collection gets the same instances.
        /// </summary>
        public CoreJobTests(ServerFixture server, AppFixture app)
        {
            this.server = server;
            this.app = app;
        }

        [Fact]
        public async Task SignUpThenLogIn_WrongPasswordIsRefused()
        {
            // The full GUID keeps the e-mail unique, because this test does not clear the shared
            // store and a user from an earlier test may still be there.
            string email = "u" + Guid.NewGuid().ToString("N") + "@example.com";

            var signUp = await ApiUserActions.Register(email, "Senha#123");
            Assert.True(signUp.GetResponse(out LoginRegisterModel created), signUp.ErrorMessage);
            Assert.False(string.IsNullOrEmpty(created.ApiKey));

            var logIn = await ApiUserActions.Login(email, "Senha#123");
            Assert.True(logIn.GetResponse(out LoginRegisterModel session), logIn.ErrorMessage);
            Assert.Equal(created.UserId, session.UserId);

            var refused = await ApiUserActions.Login(email, "errada");
            // A wrong password comes back as a failed request that carries the server's error
            // code, not as an exception.
            Assert.False(refused.ResponseRequest);
            Assert.Equal("invalid_username_or_password", refused.ErrorCode);
        }

        [Fact]
        public async Task CreateTwoCustomersAndListThemBack()
        {
            await server.SignUp();
            string tag = Guid.NewGuid().ToString("N");

            foreach (var name in new[] { "Ana " + tag, "Bruno " + tag })
            {
                var saved = await ApiCustomerActions.Post(new CustomerModel { Name = name, Email = tag + "@example.com" });
                Assert.True(saved.GetResponse(out CustomerModel customer), saved.ErrorMessage);
                Assert.Equal(name, customer.Name);
            }

            var listed = await ApiCustomerActions.List(0, 100);
            Assert.True(listed.GetResponse(out ObjectListModel<CustomerModel> list), listed.ErrorMessage);
            // Counting only the records with this run's e-mail keeps the check at 2 even when
            // customers from other tests are also in the list.
            Assert.Equal(2, list.Data.Count(c => c.Email == tag + "@example.com"));
        }

        [Fact]
        public async Task UnknownKeyReachesOnUnauthorizedResponse()
        {
            GarmeroRequest unauthorized = null;
            // The static hook records the request it is called with. The finally block clears it,
            // so a failing assert does not leave it set for later tests.
            ApiGenericRequest.OnUnauthorizedResponse = request => unauthorized = request;
            try
            {
                // This key matches no user on the server, so the listing is answered 401.
                AppSharedSettings.CurrentUser = new CurrentUserModel { Id = "0", ApiKey = "chave-desconhecida" };

                var listed = await ApiCustomerActions.List(0, 10);

                Assert.False(listed.ResponseRequest);
                Assert.NotNull(unauthorized);
                Assert.Equal(HttpStatusCode.Unauthorized, unauthorized.ResponseStatusCode);
            }
            finally
            {
                ApiGenericRequest.OnUnauthorizedResponse = null;
            }
        }

        /// <summary>
        /// The README's start: the server holds the seed shipped beside the start program; its user logs
        /// in to the home, and Help shows the account's manager.
        /// </summary>
        [Fact]
        public void ReadmeSeedsUserLogsInToTheHome()
        {
            app.Install();
            // The path climbs five directories from the test binaries' output folder to
            // examples/Start/seed.json.
            app.Seed(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../examples/Start/seed.json")));
            app.Boot();
            string screen = app.Run("back", "type emailText ana@example.com", "type passwordText Senha#123", "click btnLogin");
            Assert.Contains("account_balance TextView \"R$ 0,00\"", screen);

            app.Run("menu home");
            // Drawer rows are matched by the title in each row's texto view, so the Help row is
            // found by its title Ajuda wherever it sits; a missing title gives index -1.
            var rows = ((ViewGroup)Device.Find("nav_tab_list")).Children.Select(row => ((TextView)row.FindViewById(Resource.Id.texto)).Text).ToList();
            Assert.Contains("title TextView \"rita@example.com\"", app.Run("item nav_tab_list " + rows.IndexOf("Ajuda")));
            // TakeErrors returns the errors the device recorded, and the whole run must leave
            // none.
            Assert.Empty(Device.TakeErrors());
        }
    }
}
