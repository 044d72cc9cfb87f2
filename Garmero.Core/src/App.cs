using System;
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Core
{
    /// <summary>
    /// Facts about the running app (platform, build) and a short log of the latest requests.
    /// </summary>
    public static class App
    {
        private const int REQUEST_LOG_SIZE = 10;

        private static readonly Queue<string> RequestLog = new Queue<string>();

        public static PlatformEnum Platform { get; set; } = PlatformEnum.MOBILE_ANDROID;

        public static bool DebugMode
        {
            get
            {
#if DEBUG
                return true;
#else
                return false;
#endif
            }
        }

        /// <summary>
        /// A release build talking to the production server.
        /// </summary>
        public static bool IsReleaseAndProduction => !DebugMode && Connection.IsProduction;

        public static void Init()
        {
            lock (RequestLog)
            {
                RequestLog.Clear();
            }
        }

        /// <summary>
        /// Written only in debug builds.
        /// </summary>
        public static void Println(string message)
        {
            if (DebugMode)
            {
                System.Diagnostics.Debug.WriteLine(message);
            }
        }

        /// <summary>
        /// Keeps the latest requests, with their time, for error reports.
        /// </summary>
        public static void TrackRequest(string resource)
        {
            lock (RequestLog)
            {
                RequestLog.Enqueue(DateTime.Now.ToString("HH:mm:ss") + " " + resource);

                while (RequestLog.Count > REQUEST_LOG_SIZE)
                {
                    RequestLog.Dequeue();
                }
            }
        }

        public static string GetRequestLog()
        {
            lock (RequestLog)
            {
                return string.Join("\n", RequestLog.ToList());
            }
        }
    }
}
