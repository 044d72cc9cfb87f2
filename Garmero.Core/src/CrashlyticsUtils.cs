/*
 * Forwards crash-reporting calls to the platform implementation in ServiceLocator, but only in
 * release production builds. Every call is a no-op elsewhere, and any exception from the
 * implementation is swallowed so reporting can't crash the app.
 */
using System;

namespace Garmero.Core
{
    public static class CrashlyticsUtils
    {
        public static void Init(string customerId, string email)
        {
            if (!App.IsReleaseAndProduction)
            {
                return;
            }

            // Failures here are dropped on purpose, so callers never need their own try/catch.
            try
            {
                ServiceLocator.CrashlyticsUtils.Init(customerId, email);
            }
            catch
            {
                // Ignored
            }
        }

        public static void RecordException(Exception e)
        {
            if (!App.IsReleaseAndProduction)
            {
                return;
            }

            try
            {
                ServiceLocator.CrashlyticsUtils.RecordException(e);
            }
            catch
            {
                // Ignored
            }
        }

        public static void Log(string msg)
        {
            if (!App.IsReleaseAndProduction)
            {
                return;
            }

            try
            {
                ServiceLocator.CrashlyticsUtils.Log(msg);
            }
            catch
            {
                // Ignored
            }
        }
    }
}
