using System.Collections.Generic;
using Xamarin.Essentials;

namespace Garmero.Core
{
    public static class DebugSettings
    {
        private const string LOCALHOST_URL = "http://localhost:8080";
        private const string VIRTUAL_DEVICE_URL = "";
        private const string PHYSICAL_DEVICE_URL = "";

        public static string LoginUsername => "";
        public static string LoginPassword => "";

        public static string CustomDebugUrl;

        /// <summary>
        /// The password key of the server set in CustomDebugUrl (base64 of its RSA key XML), from the
        /// GARMERO_PASSWORD_PUBLIC_KEY environment variable unless set here.
        /// </summary>
        public static string CustomPasswordPublicKey = System.Environment.GetEnvironmentVariable("GARMERO_PASSWORD_PUBLIC_KEY");

        /// <summary>
        /// The private key that opens the token-app secret keys the server of CustomDebugUrl sends
        /// (base64 of its RSA key XML), from the GARMERO_TOKEN_APP_PRIVATE_KEY environment variable
        /// unless set here.
        /// </summary>
        public static string CustomTokenAppSecretKeyPrivateKey = System.Environment.GetEnvironmentVariable("GARMERO_TOKEN_APP_PRIVATE_KEY");

        /// <summary>
        /// An explicit custom URL wins; otherwise emulators and physical devices get separate URLs.
        /// </summary>
        public static string DebugUrl
        {
            get
            {
                if (!StringUtils.IsNullOrEmpty(CustomDebugUrl))
                {
                    return CustomDebugUrl;
                }

                if (Xamarin.Essentials.DeviceInfo.DeviceType != DeviceType.Virtual)
                {
                    return PHYSICAL_DEVICE_URL;
                }

                return VIRTUAL_DEVICE_URL;
            }
        }

        /// <summary>
        /// Rewrites any known debug host in a URL to the current server URL, applied in list order.
        /// </summary>
        public static string FixUrl(string url)
        {
            List<string> ips = new List<string>() { LOCALHOST_URL, VIRTUAL_DEVICE_URL, PHYSICAL_DEVICE_URL };
            ips.ForEach(ip => url = string.IsNullOrEmpty(ip) ? url : url.Replace(ip, Connection.ServerUrl));
            return url;
        }

        /// <summary>
        /// Yields four digit numbers, so repeated calls can collide.
        /// </summary>
        public static string GenerateRandomEmail()
        {
            return "tester" + RandomUtils.GetRandomNumber(1000, 9999) + "@mail.example";
        }
    }
}
