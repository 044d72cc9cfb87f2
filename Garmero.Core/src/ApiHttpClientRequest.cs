/*
 * Builds a configured HttpClient for API calls. Before building, it can wait for the user to log
 * in. It sets the process-wide TLS protocols and leaves certificate checks to
 * ConnectionUtils.ValidateCertificate. It then fills in the base address, timeout, user agent and,
 * when asked, the default headers from GarmeroRequest. Both shorter overloads forward to the
 * three-argument Request.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public static class ApiHttpClientRequest
    {
        public static async Task<HttpClient> Request(bool secureAwait, int timedOut)
        {
            return await Request(secureAwait, timedOut, addHeaders: true);
        }

        public static async Task<HttpClient> RequestWithoutHeaders(bool secureAwait, int timedOut)
        {
            return await Request(secureAwait, timedOut, addHeaders: false);
        }

        public static async Task<HttpClient> Request(bool secureAwait, int timedOut, bool addHeaders)
        {
            ApiGlobalParameters objApiGlobalParameters = new ApiGlobalParameters();

            if (secureAwait)
            {
                // Polls at most five times with five-second pauses, so it waits up to 25 seconds.
                // The loop ends early once the user is logged in, and the method goes on even if
                // the user is still not logged in.
                for (int attempts = 0; SharedCurrentUser.Logged is false && attempts < 5; attempts = attempts + 1)
                {
                    await Task.Delay(5000);
                }
            }

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            var httpClientHandler = new HttpClientHandler()
            {
                ServerCertificateCustomValidationCallback = ConnectionUtils.ValidateCertificate
            };

            HttpClient client = new HttpClient(httpClientHandler)
            {
                BaseAddress = new Uri(Connection.ServerUrl),
            };

            // timedOut is read as milliseconds, so 30000 gives a 30-second timeout.
            client.Timeout = TimeSpan.FromMilliseconds(timedOut);
            client.DefaultRequestHeaders.Add(objApiGlobalParameters.userAgent, App.Platform.ToString());

            if (addHeaders) {
                GarmeroRequest.GetDefaultHeaders().ForEach(tuple => client.DefaultRequestHeaders.Add(tuple.Item1, tuple.Item2));
            }

            return client;
        }
    }
}
