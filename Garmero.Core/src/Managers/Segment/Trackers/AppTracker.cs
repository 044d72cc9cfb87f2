/*
 * Sends app-wide analytics events through SegmentManager.Track: install, open, fingerprint
 * capability, login and registration with their errors, the charge-now flow, sharing, screen views
 * and referral invites. Each method builds a Segment Dict of properties, uses CreateProp for a
 * single property, or passes null when the event has none. Event names and most property keys come
 * from the AnalyticsEvents and AnalyticsParameters constants.
 */
using Segment.Model;
using static Garmero.Core.AppSharedSettings;
using Garmero.Core.Managers;

namespace Garmero.Core.Managers.Segment.Trackers
{
    public class AppTracker
    {
        public static void AppInstall(Dict properties = null) => SegmentManager.Track(AnalyticsEvents.Install, properties);

        /// <summary>
        /// AutoLoginEnabled comes from the statically imported AppSharedSettings and is read at the
        /// moment the event is sent.
        /// </summary>
        public static void AppOpen() => SegmentManager.Track(AnalyticsEvents.OpenMobile, new Dict() { { "AutoLoginEnabled", AutoLoginEnabled } });

        public static void Fingerprint(bool? isHardwareDetected, bool? hasEnrolledFingerprints)
        {
            // The event is sent only when both values are known. If either nullable has no value,
            // nothing is tracked.
            if (!isHardwareDetected.HasValue || !hasEnrolledFingerprints.HasValue)
                return;

            Dict trackProperties = new Dict();
            trackProperties.Add("has_hardware", isHardwareDetected.Value);
            trackProperties.Add("has_fingerprint_configurated", hasEnrolledFingerprints.Value);

            SegmentManager.Track("mobile_device_fingerprint_info", trackProperties);
        }

        public static void Login(LoginRegisterMethodEnum loginRegisterMethodEnum, string userEmail)
        {
            // Each login method gets its own boolean flag, and at most one of them is true. A
            // method other than these three leaves all three false. Example: GOOGLE gives facebook
            // false, google true and externalOnboarding false.
            Dict properties = new Dict() {
                {
                    AnalyticsParameters.facebook,
                    loginRegisterMethodEnum == LoginRegisterMethodEnum.FACEBOOK
                },
                {
                    AnalyticsParameters.google,
                    loginRegisterMethodEnum == LoginRegisterMethodEnum.GOOGLE
                },
                {
                    AnalyticsParameters.externalOnboarding,
                    loginRegisterMethodEnum == LoginRegisterMethodEnum.EXTERNAL_ONBOARDING
                },
                {
                    AnalyticsParameters.email,
                    userEmail
                }
            };

            SegmentManager.Track(AnalyticsEvents.LoginMobile, properties);
        }

        public static void Register(LoginRegisterMethodEnum loginRegisterMethodEnum, string userEmail)
        {
            // Sends the same three flags as Login and also the raw enum under registerMethod, so
            // the method is reported both ways.
            Dict properties = new Dict() {
                {
                    AnalyticsParameters.facebook,
                    loginRegisterMethodEnum == LoginRegisterMethodEnum.FACEBOOK
                },
                {
                    AnalyticsParameters.google,
                    loginRegisterMethodEnum == LoginRegisterMethodEnum.GOOGLE
                },
                {
                    AnalyticsParameters.externalOnboarding,
                    loginRegisterMethodEnum == LoginRegisterMethodEnum.EXTERNAL_ONBOARDING
                },
                {
                    AnalyticsParameters.registerMethod,
                    loginRegisterMethodEnum
                },
                {
                    AnalyticsParameters.email,
                    userEmail
                }
            };

            SegmentManager.Track(AnalyticsEvents.RegisterMobile, properties);
        }

        public static void LoginError(string email, string errorMessage)
        {
            // Sends the email and the error message under shared parameter keys. RegisterError
            // below builds the same two properties for a different event.
            Dict properties = new Dict() {
                {
                    AnalyticsParameters.email,
                    email
                },
                {
                    AnalyticsParameters.errorMessage,
                    errorMessage
                }
            };

            SegmentManager.Track(AnalyticsEvents.LoginError, properties);
        }

        public static void RegisterError(string email, string errorMessage)
        {
            Dict properties = new Dict() {
                {
                    AnalyticsParameters.email,
                    email
                },
                {
                    AnalyticsParameters.errorMessage,
                    errorMessage
                }
            };

            SegmentManager.Track(AnalyticsEvents.RegisterError, properties);
        }

        /// <summary>
        /// Opening the charge-now screen carries no properties, so null is passed as the property
        /// set.
        /// </summary>
        public static void ChargeNowOpen() => SegmentManager.Track(AnalyticsEvents.CobrarAgora, null);

        /// <summary>
        /// The value and due date are sent as given. Here the due date is a caller-supplied string,
        /// while ChargeNowMakePayment reads it from the payment model.
        /// </summary>
        public static void ChargeNowContinue(decimal value, string dueDate)
        {
            Dict properties = new Dict() {
                {
                    AnalyticsParameters.value,
                    value
                },
                {
                    AnalyticsParameters.dueDate,
                    dueDate
                }
            };

            SegmentManager.Track(AnalyticsEvents.CobrarAgoraContinuar, properties);
        }

        public static void ChargeNowMakePayment(PaymentModel paymentModel, bool success)
        {
            // The success flag is turned into a result label, authorized or not authorized, rather
            // than sent as a boolean.
            Dict properties = new Dict() {
                {
                    AnalyticsParameters.value,
                    paymentModel.Value
                },
                {
                    AnalyticsParameters.dueDate,
                    paymentModel.DueDate
                },
                {
                    AnalyticsParameters.result,
                    success ? "authorized" : "not authorized"
                }
            };

            SegmentManager.Track(AnalyticsEvents.CobrarAgoraEfetuarPagamento, properties);
        }

        public static void PaymentShare() => SegmentManager.Track(AnalyticsEvents.PaymentShare, null);

        public static void ScreenTrack(string screenName)
        {
            // A null screen name is dropped without sending an event. An empty string is still
            // sent.
            if (screenName == null)
                return;

            SegmentManager.Track(AnalyticsEvents.ScreenTrack, SegmentManager.CreateProp("screenName", screenName));
        }

        public static void ReferralInvite(ReferralInviteType type, bool fromNPS = false)
        {
            // The origin is NPS only when fromNPS is true and null otherwise. The origin key is
            // present in both cases.
            Dict properties = new Dict() {
                {
                    AnalyticsParameters.inviteType,
                    type
                },
                {
                    AnalyticsParameters.origin,
                    fromNPS ? "NPS" : null
                }
            };
            SegmentManager.Track(AnalyticsEvents.ReferralInvite, properties);
        }

        /// <summary>
        /// Both referral events here always send origin NPS, unlike ReferralInvite, where the
        /// origin depends on fromNPS.
        /// </summary>
        public static void ReferralInviteAll() =>SegmentManager.Track(AnalyticsEvents.ReferralInviteAll, SegmentManager.CreateProp(AnalyticsParameters.origin, "NPS"));

        public static void ReferralFacebookShare() => SegmentManager.Track(AnalyticsEvents.ReferralFacebook, SegmentManager.CreateProp(AnalyticsParameters.origin, "NPS"));
    }
}
