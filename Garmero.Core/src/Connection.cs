using System;

namespace Garmero.Core
{
    /// <summary>
    /// Which server the app talks to. A server set in DebugSettings.CustomDebugUrl, or in the
    /// GARMERO_SERVER_URL environment variable, is used as given; the production and sandbox
    /// addresses are not known here and stay empty.
    /// </summary>
    public static class Connection
    {
        public const string SERVER_URL_VARIABLE = "GARMERO_SERVER_URL";

        private const string PRODUCTION_URL = "";
        private const string SANDBOX_URL = "";

        public static bool ConnectedOnSandbox { get; set; }

        public static bool IsProduction => !UsesDebugServer && !ConnectedOnSandbox;

        public static string ServerUrl
        {
            get
            {
                if (UsesDebugServer)
                {
                    return DebugSettings.DebugUrl;
                }

                return ConnectedOnSandbox ? SANDBOX_URL : PRODUCTION_URL;
            }
        }

        private static bool UsesDebugServer
        {
            get
            {
                if (string.IsNullOrEmpty(DebugSettings.CustomDebugUrl))
                {
                    DebugSettings.CustomDebugUrl = Environment.GetEnvironmentVariable(SERVER_URL_VARIABLE);
                }

                return App.DebugMode || !string.IsNullOrEmpty(DebugSettings.CustomDebugUrl);
            }
        }
    }
}
