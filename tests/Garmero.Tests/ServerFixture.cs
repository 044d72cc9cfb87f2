// Test fixture: starts the server stand-in in-process on a free port and points Core at it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Garmero.Core;
using GarmeroApi;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace Garmero.Tests
{
    public class ServerFixture : IDisposable
    {
        public WebApplication Server { get; }

        public string Url { get; }

        /// <summary>The one started for the collection (AppFixture reaches it here).</summary>
        public static ServerFixture Current { get; private set; }

        public Store Store => (Store)Server.Services.GetService(typeof(Store));

        public ServerFixture()
        {
            Current = this;
            Server = ApiServer.Start("http://127.0.0.1:0");
            Url = Server.Urls.First();
            // The same setting the app's start uses for Connection.ServerUrl.
            DebugSettings.CustomDebugUrl = Url;
            DebugSettings.CustomPasswordPublicKey = ApiServer.PasswordPublicKey;
            DebugSettings.CustomTokenAppSecretKeyPrivateKey = ApiServer.TokenAppPrivateKey;
            ServiceLocator.Instance.Register<IPhoneUtils, TestPhone>();
        }

        /// <summary>
        /// Gives the tests an account: signs up through Core, then keeps the reply as the current
        /// user the way the app does after sign-up.
        /// </summary>
        public async Task<LoginRegisterModel> SignUp()
        {
            var reply = await ApiUserActions.Register("u" + Guid.NewGuid().ToString("N") + "@example.com", "Senha#123");
            reply.GetResponse(out LoginRegisterModel model);
            AppSharedSettings.CurrentUser = CurrentUserModel.Create(model);
            return model;
        }

        public void Dispose()
        {
            Server.StopAsync().GetAwaiter().GetResult();
        }
    }

    /// <summary>
    /// The device part the app registers at start.
    /// </summary>
    public class TestPhone : IPhoneUtils
    {
        public string GetDeviceModel() => "Teste";

        public string GetDeviceModelWithDetails() => "Teste";

        public List<string> GetDeviceIds() => new List<string>();
    }

    /// <summary>
    /// Core keeps its settings in static state, so every test using it runs in this one collection.
    /// </summary>
    [CollectionDefinition("Core")]
    public class CoreCollection : ICollectionFixture<ServerFixture>, ICollectionFixture<AppFixture>
    {
    }
}
