/*
 * Sends product analytics to Segment. AnalyticsEvents holds the event names, AnalyticsParameters
 * holds the property keys, and SegmentManager is the static entry point that starts the Segment
 * client, identifies and aliases users, and tracks events. Before Identify and Track send
 * anything, ConcatDefaultParameters adds the device model, app version, build code and platform to
 * the properties. Users are linked through the anonymous DistinctId kept in shared settings and
 * the CustomerId of the signed-in user. OnLoginOrRegister sends Identify and then Alias. Track
 * calls Initialize again after any exception, while Identify and Alias only print the exception's
 * stack trace.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Segment;
using Segment.Model;
using Xamarin.Essentials;

namespace Garmero.Core.Managers.Segment
{
    /// <summary>
    /// Event names are sent verbatim, so renaming one splits its history in the analytics
    /// dashboards.
    /// </summary>
    public static class AnalyticsEvents
    {
        // Install
        public static string Install = "Mobile::Public::Install";

        // App Private Flow
        public static string OpenMobile = "Mobile :: Public :: App abriu";
        /// <summary>
        /// Login and account-creation events, followed by their matching error events.
        /// </summary>
        public static string LoginMobile = "Mobile :: Public :: Login";
        public static string RegisterMobile = "Mobile :: Public :: Criar Conta";

        public static string LoginError = "Mobile :: Public :: Login :: Error";
        public static string RegisterError = "Mobile :: Public :: Register :: Error";

        //Cobrar Agora
        public static string CobrarAgora = "Mobile :: Charge Now :: Open";
        /// <summary>
        /// The three Charge Now events follow the flow in order: open, continue, then make payment.
        /// </summary>
        public static string CobrarAgoraContinuar = "Mobile :: Charge Now :: Continue";
        public static string CobrarAgoraEfetuarPagamento = "Mobile :: Charge Now :: Make Payment";

        // User Score and Feedback
        public static string SendReview = "Mobile :: Rate Request";

        // Payment
        public static string PaymentShare = "Mobile :: Payment :: Payment Share";

        // Help Center
        public static string HelpCenterItemSelected = "Mobile :: HelpCenter :: Item Selected";
        /// <summary>
        /// Logged when a Help Center entry is chosen but cannot be opened, as the counterpart of
        /// HelpCenterItemSelected.
        /// </summary>
        public static string HelpCenterFailOnOpenItem = "Mobile :: HelpCenter :: Fail On Open Item";

        // Installment
        public static string InstallmentPayWithCreditCard = "Mobile :: Installment :: Pay with credit card";
        /// <summary>
        /// Installment actions; each installment screen action has its own event instead of a
        /// shared event with an action property.
        /// </summary>
        public static string InstallmentRemove = "Mobile :: Installment :: Deleted";
        public static string InstallmentShare = "Mobile :: Installment :: Share installment";
        public static string InstallmentAnticipate = "Mobile :: Installment :: Anticipate installment";
        public static string InstallmentSaveError = "Mobile :: Installment :: Save error";

        // Subscription
        public static string SubscriptionPayWithCreditCard = "Mobile :: Subscription :: Pay with credit card";

        /// <summary>
        /// A single screen-open event for every screen; callers can tell screens apart by adding
        /// the screen property key.
        /// </summary>
        public static string ScreenTrack = "Mobile :: Screen Open";

        //Timeline
        public static string TimelineClick = "Mobile :: Timeline :: Notification Click";

        //Nps
        public static string NpsOpen = "Mobile :: NPS :: Open";

        /// <summary>
        /// Paired with NpsOpen, so ignores can be counted against openings.
        /// </summary>
        public static string NpsIgnore = "Mobile :: NPS :: Click ignore NPS";

        //Amigos
        public static string ReferralInvite = "Mobile :: Referral :: Invite";

        /// <summary>
        /// The Invite All and Facebook variants sit next to the single invite, and the inviteType
        /// key can also separate them.
        /// </summary>
        public static string ReferralInviteAll = "Mobile :: Referral :: Invite All";

        public static string ReferralFacebook = "Mobile :: Referral :: Invite Facebook";

        //Common Questions
        public static string CommonQuestionsClick = "Mobile :: Common Questions :: Open";

        // Segunda Via
        public static string SegundaViaClick = "Mobile :: Segunda Vida :: Open";

        // Check Phone Permission
        public static string ReadPhonePermissionRequest = "Mobile :: Read Phone Permission :: Request";

        /// <summary>
        /// Read-phone permission steps: the request, the in-app choice, a visit to the settings
        /// screen, and the final system result.
        /// </summary>
        public static string ReadPhonePermissionAllowInApp = "Mobile :: Read Phone Permission :: Allow in App";
        public static string ReadPhonePermissionConfig = "Mobile :: Read Phone Permission :: Config";
        public static string ReadPhonePermissionDenyInApp = "Mobile :: Read Phone Permission :: Deny in App";

        /// <summary>
        /// The separate Deny Cant Ask Again event marks the case where the system no longer shows
        /// the permission prompt.
        /// </summary>
        public static string ReadPhonePermissionDenyCantAskAgain = "Mobile :: Read Phone Permission :: Deny Cant Ask Again";
        public static string ReadPhonePermissionDeny = "Mobile :: Read Phone Permission :: Deny";
        public static string ReadPhonePermissionAllow = "Mobile :: Read Phone Permission :: Allow";
        public static string ReadPhonePermissionConfigAllow = "Mobile :: Read Phone Permission :: Config Allow";
        public static string ReadPhonePermissionConfigDeny = "Mobile :: Read Phone Permission :: Config Deny";
    }

    /// <summary>
    /// Keys for event properties; changing one renames the property in reports.
    /// </summary>
    public class AnalyticsParameters
    {
        /// <summary>
        /// Each value is the same as its field name, so the key sent in an event reads just like
        /// the identifier used in code.
        /// </summary>
        public static readonly string action = "action";
        public static readonly string autoLogin = "autoLogin";
        public static readonly string email = "email";
        public static readonly string value = "value";
        public static readonly string paymentValue = "paymentValue";
        public static readonly string installmentCount = "installmentCount";
        public static readonly string expirationDay = "expirationDay";
        public static readonly string reason = "reason";
        public static readonly string installment = "installment";
        public static readonly string feeValue = "feeValue";
        public static readonly string result = "result";
        public static readonly string dueDate = "dueDate";
        public static readonly string facebook = "facebook";
        public static readonly string google = "google";
        public static readonly string item = "item";
        public static readonly string mobileModel = "mobileModel";
        public static readonly string errorMessage = "errorMessage";
        public static readonly string screen = "screen";
        public static readonly string appVersion = "appVersion";
        public static readonly string subscription = "subscription";
        public static readonly string notificationType = "notificationType";
        public static readonly string payment = "payment";
        public static readonly string receiver = "receiver";
        public static readonly string origin = "origin";
        public static readonly string platform = "platform";
        public static readonly string inviteType = "inviteType";
        public static readonly string registerMethod = "registerMethod";
        public static readonly string externalOnboarding = "externalOnboarding";
    }

    /// <summary>
    /// Static wrapper around the Segment client; nothing here stores state except what
    /// Analytics.Initialize sets up.
    /// </summary>
    public static class SegmentManager
    {
        private const string DEBUG_KEY = "YOUR_SEGMENT_DEBUG_WRITE_KEY";
        private const string RELEASE_KEY = "YOUR_SEGMENT_RELEASE_WRITE_KEY";

        /// <summary>
        /// Re-identifies a saved user at startup so events are attributed to the customer.
        /// </summary>
        public static void OnAppStart()
        {
            // With no saved user there is nothing to re-identify, so startup sends no Identify
            // call.
            if (AppSharedSettings.CurrentUser == null)
                return;

            // Only the email is passed as a trait; Identify then adds the device and version
            // defaults.
            Identify(SharedCurrentUser.CustomerId, AppSharedSettings.DistinctId, CreateProp(AnalyticsParameters.email, SharedCurrentUser.Email));
        }

        /// <summary>
        /// Identify runs before Alias so the customer traits exist when the anonymous id is linked
        /// to the customer id.
        /// </summary>
        public static void OnLoginOrRegister(LoginRegisterMethodEnum loginRegisterMethod = LoginRegisterMethodEnum.EMAIL)
        {
            // Each sign-in method becomes its own boolean trait. For example, FACEBOOK gives
            // facebook = true, google = false and externalOnboarding = false, and the default
            // EMAIL sets all three to false.
            Identify(SharedCurrentUser.CustomerId, AppSharedSettings.DistinctId, new Dict
            {
                { AnalyticsParameters.email, SharedCurrentUser.Email },
                { AnalyticsParameters.facebook, loginRegisterMethod == LoginRegisterMethodEnum.FACEBOOK },
                { AnalyticsParameters.google, loginRegisterMethod == LoginRegisterMethodEnum.GOOGLE },
                { AnalyticsParameters.externalOnboarding, loginRegisterMethod == LoginRegisterMethodEnum.EXTERNAL_ONBOARDING },
                { AnalyticsParameters.autoLogin, AppSharedSettings.AutoLoginEnabled }
            });

            // The old id is the anonymous DistinctId and the new id is the CustomerId, so events
            // sent before login join the customer's history.
            Alias(AppSharedSettings.DistinctId, SharedCurrentUser.CustomerId);
        }

        /// <summary>
        /// The release key is used only in a release production build; every other build goes to
        /// the debug source.
        /// </summary>
        public static void Initialize()
        {
            try
            {
                // App.IsReleaseAndProduction decides which write key is used.
                if (App.IsReleaseAndProduction)
                    Analytics.Initialize(RELEASE_KEY);
                else
                    Analytics.Initialize(DEBUG_KEY);
            }
            catch (Exception exception)
            {
                // A failed initialisation is reported as a mobile alert, with the location text
                // naming this method.
                MobileAlertManager.Alert(exception, $"SegmentUtils - {nameof(Initialize)}()");
            }
        }

        /// <summary>
        /// Default device and version traits are merged into the caller's dictionary. Errors are
        /// only logged, so analytics never breaks the caller.
        /// </summary>
        public static void Identify(string customerId, string distinctId, Dict traits)
        {
            try
            {
                // If traits is null, a new dictionary holding only the defaults is used; otherwise
                // the defaults are added to the caller's dictionary.
                traits = ConcatDefaultParameters(traits);

                var options = new Options();

                // The anonymous id is set only when a distinct id exists; otherwise the user is
                // identified by customer id alone.
                if (!string.IsNullOrEmpty(distinctId))
                    options.SetAnonymousId(distinctId);

                // If this call throws, the exception is only printed; unlike Track, Identify does
                // not run Initialize again.
                Analytics.Client.Identify(customerId, traits, options);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
            }
        }

        public static void Alias(string oldId, string newId)
        {
            try
            {
                var options = new Options();
                // The anonymous id is set to the old id without the emptiness check that Identify
                // makes.
                options.SetAnonymousId(oldId);

                Analytics.Client.Alias(oldId, newId, options);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
            }
        }

        /// <summary>
        /// The caller's dictionary is mutated. An existing action key may make Add fail, and that
        /// failure is not caught here.
        /// </summary>
        public static void TrackAction(string eventName, string action, Dict properties)
        {
            // A null properties argument is allowed and is replaced by a new dictionary.
            if(properties.IsNull())
                properties = new Dict();

            // Adds the action under the shared action key, so Track receives it along with the
            // defaults.
            properties.Add(AnalyticsParameters.action, action);

            Track(eventName, properties);
        }

        /// <summary>
        /// Any failure, such as an uninitialised client, triggers Initialize, and the event itself
        /// is dropped. The event is attributed to the customer id when logged in and to the
        /// distinct id otherwise.
        /// </summary>
        public static void Track(string eventName, Dict properties = null)
        {
            try
            {
                // The name is printed before any step that can fail, so the log shows events even
                // when they are dropped.
                App.Println("Tracking -> " + eventName);
                
                properties = ConcatDefaultParameters(properties);

                var options = new Options();
                // The anonymous id is always the distinct id, even for a signed-in user; only the
                // user id below depends on login.
                options.SetAnonymousId(AppSharedSettings.DistinctId);

                var analyticsClient = Analytics.Client;
                // When the client is null the event is skipped without an exception, so this path
                // does not run Initialize.
                if(analyticsClient.IsNotNull()) 
                    analyticsClient.Track(SharedCurrentUser.Logged ? SharedCurrentUser.CustomerId : AppSharedSettings.DistinctId, eventName, properties, options);
            }
            catch
            {
                // This only prepares later calls; the event that failed is not sent again.
                Initialize();
            }
        }

        /// <summary>
        /// Copies every entry from the plain dictionary into a Segment Dict so it can be passed to
        /// Track or Identify.
        /// </summary>
        public static Dict CreateProp(Dictionary<string, object> keyValuePairs)
        {
            var dict = new Dict();

            foreach (var key in keyValuePairs.Keys)
                dict.Add(key, keyValuePairs[key]);

            return dict;
        }

        /// <summary>
        /// Builds a one-entry property set, for example an email under the email key.
        /// </summary>
        public static Dict CreateProp(string propName, object value)
        {
            // Relies on Dict.Add returning the dictionary for chaining.
            return new Dict().Add(propName, value);
        }

        /// <summary>
        /// The serialized value is stored under the key "object".
        /// </summary>
        public static Dict CreateJsonProp(object value)
        {
            // The overload serializes the value once.
            return CreateJsonProp("object", value);
        }

        /// <summary>
        /// The value is stored as one JSON string. For example, new { a = 1 } is sent as the text
        /// {"a":1}, not as nested properties.
        /// </summary>
        public static Dict CreateJsonProp(string key, object value)
        {
            return new Dict().Add(key, JsonConvert.SerializeObject(value));
        }

        /// <summary>
        /// A new dictionary is built on each call, so the values are read at the time of the event;
        /// "appVersionCode" is a literal key not defined in AnalyticsParameters.
        /// </summary>
        private static Dict BuildDefaultDict()
        {
            return new Dict
            {
                { AnalyticsParameters.mobileModel, ServiceLocator.PhoneUtils.GetDeviceModelWithDetails() },
                { AnalyticsParameters.appVersion, VersionTracking.CurrentVersion },
                { "appVersionCode", VersionTracking.CurrentBuild },
                { AnalyticsParameters.platform, App.Platform.ToString() }
            };
        }

        /// <summary>
        /// Reuses the dictionary passed in, adding the default keys to it.
        /// </summary>
        private static Dict ConcatDefaultParameters(Dict dict)
        {
            // A null dictionary returns the defaults alone.
            if (dict.IsNull())
                return BuildDefaultDict();

            // The defaults are added to the caller's dictionary, so the caller's object also holds
            // these keys after the call.
            dict.AddRangeObsolete(BuildDefaultDict());

            return dict;
        }
    }
}
