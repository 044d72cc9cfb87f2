/*
 * Reports, once on the app's first launch ever, how the install was attributed. It connects to the
 * Play Install Referrer service. The listener's setup callback then either tracks an error code or
 * reads the referrer string, splits out its utm parameters and sends them in an app-install
 * analytics event. A lost connection and an exception while reading also end in an AppInstall
 * call. Codes outside the listed constants send nothing, and a failure while building the client
 * only raises an alert.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment;
using Garmero.Core.Managers.Segment.Trackers;
using Com.Android.Installreferrer.Api;
using Xamarin.Essentials;

namespace Garmero.Droid.Managers
{
    public class InstallReferrerManager
    {
        /// <summary>
        /// Setup response codes compared in OnSetupFinished. A code not among them produces no
        /// event.
        /// </summary>
        private const int ResponseServiceDisconnected = -1;
        private const int ResponseOk = 0;
        private const int ResponseServiceUnavailable = 1;
        private const int ResponseFeatureNotSupported = 2;
        private const int ResponseDeveloperError = 3;
        private const int ResponsePermissionError = 4;

        #region TRACK

        public static void TrackInstallIfNecessary(Context context)
        {
            // Later launches return here, so the referrer is only requested during the first
            // launch.
            if (!VersionTracking.IsFirstLaunchEver)
                return;

            try
            {
                var referrerClient = InstallReferrerClient.NewBuilder(context).Build();

                // The connection is asynchronous: results arrive through the listener callbacks.
                // The client is captured so the success path can read from it and close it.
                referrerClient.StartConnection(new InstallReferrerStateListenerImpl
                {
                    InstallReferrerSetupFinished = code => OnSetupFinished(referrerClient, code),
                    InstallReferrerServiceDisconnected = OnInstallReferrerServiceDisconnected
                });
            }
            catch (Exception ex)
            {
                MobileAlertManager.Alert(ex, $"{nameof(InstallReferrerManager)}.{nameof(TrackInstallIfNecessary)}");
            }
        }

        private static void OnSetupFinished(InstallReferrerClient referrerClient, int code)
        {
            switch (code)
            {
                case ResponseDeveloperError:
                    TrackError("DeveloperError");
                    break;
                case ResponsePermissionError:
                    TrackError("PermissionError");
                    break;
                case ResponseServiceDisconnected:
                    TrackError("ServiceDisconnected");
                    break;
                case ResponseServiceUnavailable:
                    TrackError("ServiceUnavailable");
                    break;
                case ResponseFeatureNotSupported:
                    TrackError("FeatureNotSupported");
                    break;
                case ResponseOk:
                    OnConnectionEstablished(referrerClient);
                    break;
            }
        }

        private static void OnConnectionEstablished(InstallReferrerClient referrerClient)
        {
            try
            {
                // A null referrer string makes Split throw. That lands in the catch, which still
                // sends an install event, with null properties.
                var utmString = referrerClient.InstallReferrer.InstallReferrer;
                var utmSource = string.Empty;
                var utmMedium = string.Empty;
                var utmTerm = string.Empty;
                var utmContent = string.Empty;
                var utmCampaign = string.Empty;

                // Parameters are separated by '&'. In each part, a known prefix selects the field
                // and the rest is its raw value. For example, 'utm_source=ads&utm_medium=cpc&x=1'
                // gives source 'ads' and medium 'cpc', ignores 'x=1', and leaves term, content and
                // campaign empty. A repeated key keeps its last value, and values are not
                // URL-decoded.
                var utmKeywords = utmString.Split('&');

                foreach (var keyword in utmKeywords)
                {
                    if (string.IsNullOrWhiteSpace(keyword))
                        continue;

                    if (keyword.StartsWith("utm_source=", StringComparison.Ordinal))
                        utmSource = keyword.Substring("utm_source=".Length);

                    if (keyword.StartsWith("utm_medium=", StringComparison.Ordinal))
                        utmMedium = keyword.Substring("utm_medium=".Length);

                    if (keyword.StartsWith("utm_term=", StringComparison.Ordinal))
                        utmTerm = keyword.Substring("utm_term=".Length);

                    if (keyword.StartsWith("utm_content=", StringComparison.Ordinal))
                        utmContent = keyword.Substring("utm_content=".Length);

                    if (keyword.StartsWith("utm_campaign=", StringComparison.Ordinal))
                        utmCampaign = keyword.Substring("utm_campaign=".Length);
                }

                // The raw string is sent too, so the values of unrecognized keys still reach the
                // event.
                AppTracker.AppInstall(SegmentManager.CreateProp(new Dictionary<string, object>
                {
                    { "utmSource", utmSource },
                    { "utmMedium", utmMedium },
                    { "utmTerm", utmTerm },
                    { "utmContent", utmContent },
                    { "utmCampaign", utmCampaign },
                    { "utmString", utmString }
                }));

                // The client is closed and disposed only after the event has been sent.
                referrerClient?.EndConnection();
                referrerClient?.Dispose();
            }
            catch (Exception ex)
            {
                AppTracker.AppInstall(null);
                MobileAlertManager.Alert(ex, $"{nameof(InstallReferrerManager)}.{nameof(OnConnectionEstablished)}");
            }
        }

        /// <summary>
        /// Uses a label distinct from the setup code 'ServiceDisconnected', so a lost connection
        /// can be told apart from a failed setup in the events.
        /// </summary>
        private static void OnInstallReferrerServiceDisconnected()
        {
            TrackError("ServiceConnectionDisconnected");
        }

        /// <summary>
        /// Error events carry only the errorCode property and none of the utm fields.
        /// </summary>
        private static void TrackError(string code)
        {
            AppTracker.AppInstall(SegmentManager.CreateProp(new Dictionary<string, object>
            {
                { "errorCode", code }
            }));
        }

        #endregion TRACK
    }
}
