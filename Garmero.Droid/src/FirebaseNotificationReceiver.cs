/*
 * Receives raw FCM broadcasts and turns qualifying ones into local notifications. A push is kept
 * only if a user is logged in with account settings, the sender is "garmero", the action is
 * supported, and its Google message id has not been seen recently. The notification is built from
 * the payload fields. When there is a click action, tapping it goes through
 * CheckNavigationActivityService. That pending intent carries the original extras plus the user
 * key, click action and notification id.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using AndroidX.Core.App;
using Garmero.Core;
using System.Collections.Generic;

namespace Garmero.Droid
{
    [IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" })]
    [BroadcastReceiver(Exported = true, Enabled = true, Permission = "com.google.android.c2dm.permission.SEND")]
    public class FirebaseNotificationReceiver : BroadcastReceiver
    {
        // Static, so it is shared by every receiver instance in the process and survives between
        // broadcasts but not process restarts.
        static List<string> notificationHistoryTemp = null;

        public override void OnReceive(Context context, Intent intent)
        {
            if (!SharedCurrentUser.Logged || ObjectUtils.IsNull(UserSharedSettings.AccountConfig))
                return;

            // Reset happens before any filtering, so once 20 ids are stored, the next broadcast of
            // any kind clears the list. For example, a redelivered copy of one of those 20
            // messages is then no longer recognised.
            if (notificationHistoryTemp is null || notificationHistoryTemp.Count >= 20)
                notificationHistoryTemp = new List<string>();

            if (!IntentUtils.IsGARMEROPush(intent.Extras))
                return;

            FirebaseNotification firebaseNotification = FirebaseNotification.Build(intent.GetExtrasToDictionary());

            if (!FirebaseActionMethods.IsSupported(firebaseNotification.ActionEnum))
                return;

            // Duplicate FCM deliveries with the same message id are dropped here.
            if (notificationHistoryTemp.Contains(firebaseNotification.GoogleMessageId))
                return;

            notificationHistoryTemp.Add(firebaseNotification.GoogleMessageId);

            NotificationCompatBuilder builder = NotificationBuilder.Build(firebaseNotification.Title, firebaseNotification.Body, firebaseNotification.Icon, firebaseNotification.Color, firebaseNotification.Tag);
            builder.SetVibrate(firebaseNotification.Vibrate);

            // Without a click action the notification gets no content intent, and no action
            // tracking takes place.
            if (!(firebaseNotification.ClickAction is null))
            {
                Intent notificationIntent = new Intent(context, typeof(CheckNavigationActivityService));
                notificationIntent.PutExtras(intent.Extras);
                // The key is captured now so the service can reject the tap if the logged-in
                // account changes before it is tapped.
                notificationIntent.PutExtra("userKey", SharedCurrentUser.ApiKey);
                notificationIntent.PutExtra("clickAction", firebaseNotification.ClickAction);
                notificationIntent.PutExtra("notificationId", builder.NotificationId);

                // The notification id doubles as the request code here and in the service's later
                // activity launch; OneShot lets the pending intent be used only once.
                builder.SetContentIntent(PendingIntent.GetService(context, builder.NotificationId, notificationIntent, PendingIntentFlags.OneShot | PendingIntentFlags.Immutable));

                string action = intent.GetStringExtra("action");

                if (!(action is null))
                {
                    // Tracking happens when the notification is built, not when it is tapped, and
                    // reads the raw "action" extra rather than the parsed ActionEnum.
                    FirebaseCore.TrackForFirebaseAction(action.GetEnum<FirebaseActionEnum>(), intent.GetExtrasToDictionary());
                }
            }

            if (firebaseNotification.SoundEnabled)
                builder.SetSound(Android.Provider.Settings.System.DefaultNotificationUri);

            if (!(firebaseNotification.SubTitle is null))
                builder.SetSubText(firebaseNotification.SubTitle);

            if (!(firebaseNotification.LargeIcon is null))
            {
                // API 24 and later converts the named vector drawable to a bitmap. Below API 21
                // the launcher mipmap is used instead. From API 21 through 23 no large icon is
                // set.
                if(Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.N)
                {
                    Bitmap largeBitmap = DrawableUtils.GetBitmapFromVectorDrawable(context, DrawableUtils.GetDrawableResId(firebaseNotification.LargeIcon));
                    builder.SetLargeIcon(largeBitmap);
                }
                else if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                {
                    Bitmap bmp = BitmapFactory.DecodeResource(context.Resources, Resource.Mipmap.ic_launcher);
                    builder.SetLargeIcon(bmp);
                }
            }

            if (!(firebaseNotification.LightsColor is null))
                builder.SetLightsColor(firebaseNotification.LightsColor);

            //Verifica se o App está aberto
            if (BaseCompatActivity.IsAppOnForeground())
            {
                // When the app is not in the foreground nothing is shown, yet the message id has
                // already been recorded and the action tracked.
                NotificationBuilder.Show(builder);
            }
        }
    }
}
