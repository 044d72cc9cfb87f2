/*
 * Thin front for the platform Firebase services reached through ServiceLocator: user identity and
 * properties, analytics events, remote config and the push token. Events are skipped in debug mode
 * and carry the current customer id and platform. The push token is stored in AppSharedSettings
 * and sent to the API only when a user is logged in and the token differs from the last one saved.
 * The token is recorded as saved only after a successful response.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Garmero.Core.Managers;

namespace Garmero.Core
{
    public static class FirebaseCore
    {
        public static void SetUserId(string id)
        {
            ServiceLocator.FirebaseUtils.SetUserId(id);
        }

        public static void SetUserProperty(string user, string property)
        {
            // Properties that IsNotNull reports as missing are not sent.
            if (property.IsNotNull())
            {
                ServiceLocator.FirebaseUtils.SetUserProperty(user, property);
            }
        }

        public static void LogEvent(string eventName)
        {
            // Debug mode produces no analytics events.
            if (App.DebugMode) return;

            Map extraAttributes = new Map();
            extraAttributes.Add("customer_id", SharedCurrentUser.CustomerId);
            extraAttributes.Add("platform", App.Platform.ToString());
            ServiceLocator.Instance.Get<IFirebaseUtils>().LogEvent(eventName, extraAttributes);
        }

        public static void TrackFirstPayment()
        {
            LogEvent("first_payment");
        }

        public static void TrackFirstPaymentReceived()
        {
            LogEvent("first_payment_received");
        }

        public static void TrackPaymentReceived()
        {
            LogEvent("payment_received");
        }

        public static void TrackFirstDocumentSent()
        {
            LogEvent("first_document_sent");
        }

        public static void TrackFirstDocumentAnalysisApproved()
        {
            LogEvent("first_document_analysis_approved");
        }

        public static void TrackAccountCreated()
        {
            LogEvent("account_created");
        }

        /// <summary>
        /// The flag is read with bool.TryParse and stays false when the extra value does not parse.
        /// Only three actions produce an event. Document analysis approval is logged only when the
        /// flag marks it as the first approval, and every other action is ignored.
        /// </summary>
        public static void TrackForFirebaseAction(FirebaseActionEnum firebaseAction, Dictionary<string, object> extras)
        {
            bool.TryParse(extras.GetValue("isFirstDocumentAnalysisApproved"), out bool isFirstDocumentAnalysisApproved);

            if (firebaseAction == FirebaseActionEnum.FIRST_PAYMENT_RECEIVED)
            {
                TrackFirstPaymentReceived();
                return;
            }

            if (firebaseAction == FirebaseActionEnum.PAYMENT_RECEIVED)
            {
                TrackPaymentReceived();
                return;
            }

            if (firebaseAction == FirebaseActionEnum.DOCUMENT_ANALYSIS_APPROVED && isFirstDocumentAnalysisApproved)
            {
                TrackFirstDocumentAnalysisApproved();
                return;
            }
        }

        public static void ConfigureRemoteConfig()
        {
            try
            {
                ServiceLocator.FirebaseUtils.ConfigureRemoteSettings();
            }
            catch(Exception ex)
            {
                MobileAlertManager.Alert(ex, "FirebaseCore.ConfigureRemoteConfig");
            }
        }

        /// <summary>
        /// Any exception yields default(T), so a failed lookup looks the same as a stored default
        /// value.
        /// </summary>
        public static T GetRemoteConfigValue<T>(string key)
        {
            try
            {
                return ServiceLocator.FirebaseUtils.GetRemoteConfigValue<T>(key);
            }
            catch
            {
                return default;
            }
        }

        /// <summary>
        /// The token is stored before the refresh is scheduled on the main thread. The scheduled
        /// task is not awaited here, so its errors are handled only inside
        /// RefreshFirebaseTokenIfNecessary.
        /// </summary>
        public static void SetFirebaseTokenAndRefreshIfNecessary(string firebaseToken)
        {
            AppSharedSettings.FirebaseToken = firebaseToken;
            GarmeroMainThread.InvokeOnMainThreadAsync(RefreshFirebaseTokenIfNecessary);
        }

        public static async Task RefreshFirebaseTokenIfNecessary()
        {
            try
            {
                if (!CanSendFirebaseToken())
                {
                    return;
                }

                var response = await ApiUserActions.RefreshMobileToken();

                if (response != null && response.ResponseRequest)
                {
                    // The token is recorded only after a successful response, so a failed attempt
                    // is retried on a later call. After a success, later calls with the same token
                    // return early.
                    UserSharedSettings.LastFirebaseTokenSaved = AppSharedSettings.FirebaseToken;
                }
            }
            catch(Exception e)
            {
                CrashlyticsUtils.RecordException(e);
                MobileAlertManager.Alert(e, "FirebaseCore.RefreshFirebaseTokenIfNecessary");
            }
        }

        /// <summary>
        /// Sending requires a logged-in user, a non-empty token and a token different from the last
        /// one saved.
        /// </summary>
        private static bool CanSendFirebaseToken()
        {
            if (!SharedCurrentUser.Logged)
            {
                return false;
            }

            if (string.IsNullOrEmpty(AppSharedSettings.FirebaseToken))
            {
                return false;
            }

            if (AppSharedSettings.FirebaseToken == UserSharedSettings.LastFirebaseTokenSaved)
            {
                return false;
            }

            return true;
        }
    }
}
