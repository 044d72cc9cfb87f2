// Core's jobs (sign-up/log-in, customers, 401 handling) against the server stand-in.
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Garmero.Core;
using Xunit;

namespace Garmero.Tests
{
    [Collection("Core")]
    public class CoreJobTests
    {
        readonly ServerFixture server;

        public CoreJobTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public async Task SignUpThenLogIn_WrongPasswordIsRefused()
        {
            string email = "u" + Guid.NewGuid().ToString("N") + "@example.com";

            var signUp = await ApiUserActions.Register(email, "Senha#123");
            Assert.True(signUp.GetResponse(out LoginRegisterModel created), signUp.ErrorMessage);
            Assert.False(string.IsNullOrEmpty(created.ApiKey));

            var logIn = await ApiUserActions.Login(email, "Senha#123");
            Assert.True(logIn.GetResponse(out LoginRegisterModel session), logIn.ErrorMessage);
            Assert.Equal(created.UserId, session.UserId);

            var refused = await ApiUserActions.Login(email, "errada");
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
            Assert.Equal(2, list.Data.Count(c => c.Email == tag + "@example.com"));
        }

        [Fact]
        public async Task UnknownKeyReachesOnUnauthorizedResponse()
        {
            GarmeroRequest unauthorized = null;
            ApiGenericRequest.OnUnauthorizedResponse = request => unauthorized = request;
            try
            {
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
    }
}
