/*
 * Implements IIntercomUtils on top of the Intercom Android binding, reaching the SDK through
 * Intercom.Client() and the application context. Besides initialization, user registration,
 * messenger display and logout, it passes the push token and incoming push payloads to a new
 * IntercomPushClient on each call. On Android O and later, it creates a high-importance
 * notification channel before handing a push over.
 */
namespace Garmero.Droid
{
    using Android.App;
    using Android.OS;
    using Garmero.Core;
    using Binding.Intercom.Android;
    using Binding.Intercom.Android.Identity;
    using Binding.Intercom.Android.Push;
    using System.Collections;
    using System.Collections.Generic;

    public class IntercomImpl : IIntercomUtils
    {
        /// <summary>
        /// Id of the channel that HandlePushNotification creates on first use and finds again on
        /// later pushes.
        /// </summary>
        private const string IntercomNotificationChannelId = "intercom_actions_channel";

        /// <summary>
        /// Resolved through Intercom.Client() on every access rather than stored in a field.
        /// </summary>
        private static Intercom Intercom => Intercom.Client();

        public int UnreadConversationCount => Intercom.UnreadConversationCount;

        public void Initialize(string key, string projectId)
        {
            Intercom.Initialize((Application)Application.Context, key, projectId);
        }

        public void RegisterCustomer(string id, string email)
        {
            Intercom.RegisterIdentifiedUser(new Registration().WithUserId(id).WithEmail(email));
        }

        public void RegisterUnidentifiedUser()
        {
            Intercom.RegisterUnidentifiedUser();
        }

        public void Show()
        {
            Intercom.DisplayMessenger();
        }

        public void Logout()
        {
            Intercom.Logout();
        }

        public void SetNotificationToken(object token)
        {
            var client = new IntercomPushClient();
            // The token arrives as an object from shared code and is converted to a string before
            // being sent.
            client.SendTokenToIntercom((Application)Application.Context, ObjectUtils.Cast<string>(token));
        }

        public bool IsIntercomPushNotification(object nativeDictionary)
        {
            var client = new IntercomPushClient();
            // The payload has to be an IDictionary<string, string>; any other type makes the cast
            // throw InvalidCastException.
            return client.IsIntercomPush((IDictionary<string, string>)nativeDictionary);
        }

        public void HandlePushNotification(object nativeDictionary)
        {
            // Notification channels exist only from Android O; on older versions, the push goes
            // straight to the client.
            if (AndroidVersionUtils.IsAtLeast(BuildVersionCodes.O))
            {
                var notificationChannel = AndroidUtils.NotificationManager.GetNotificationChannel(IntercomNotificationChannelId);
                if (ObjectUtils.IsNull(notificationChannel))
                {
                    notificationChannel = new NotificationChannel(IntercomNotificationChannelId, "GARMERO_INTERCOM", NotificationImportance.High);
                    AndroidUtils.NotificationManager.CreateNotificationChannel(notificationChannel);
                }
            }

            var client = new IntercomPushClient();
            client.HandlePush((Application)Application.Context, (IDictionary<string, string>)nativeDictionary);
        }
    }
}
