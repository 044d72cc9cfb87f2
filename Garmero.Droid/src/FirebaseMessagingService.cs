/*
 * Receives Firebase Cloud Messaging callbacks. A new registration token is forwarded to both
 * FirebaseCore and Intercom. An incoming message is passed to Intercom only when its data marks it
 * as an Intercom push; any other message is ignored.
 */
using Android.App;
using Garmero.Core;
using Firebase.Messaging;

namespace Garmero.Droid
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class FirebaseMessagingService : Firebase.Messaging.FirebaseMessagingService
    {
        public override void OnNewToken(string p0)
        {
            FirebaseCore.SetFirebaseTokenAndRefreshIfNecessary(p0);
            IntercomUtils.SetNotificationToken(p0);
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            if (IntercomUtils.IsIntercomPushNotification(message.Data))
            {
                IntercomUtils.HandlePushNotification(message.Data);
            }
        }
    }
}
