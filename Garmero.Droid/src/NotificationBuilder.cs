/*
 * Builds and posts status-bar notifications. Build fills a NotificationCompatBuilder with a title,
 * expanded body text, an icon looked up by name, a parsed color and auto-cancel, and gives it an
 * id derived from the tag. The Show extension then ensures a channel exists on Android O and later
 * and posts the notification under that id.
 */
using Android.Graphics;
using AndroidX.Core.App;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Droid
{
    public static class NotificationBuilder
    {
        static Dictionary<int, string> notifications = new Dictionary<int, string>();

        public static NotificationCompatBuilder Build(string title, string body, string icon, string color, string tag)
        {
            var context = GarmeroAndroid.Context;
            var builder = new NotificationCompatBuilder(context);
            var drawable = DrawableUtils.GetDrawableResId(icon);

            builder
                .SetContentTitle(title)
                .SetContentText(body)
                .SetSmallIcon(drawable)
                .SetColor((int)Color.ParseColor(color))
                .SetStyle(new NotificationCompat.BigTextStyle().BigText(body))
                .SetAutoCancel(true);

            builder.NotificationId = GenerateId(tag);

            return builder;
        }

        public static Android.App.Notification Show(this NotificationCompatBuilder notificationBuilder)
        {
            var manager = AndroidUtils.NotificationManager;

            if (AndroidVersionUtils.IsAtLeast(Android.OS.BuildVersionCodes.O))
            {
                var chanel = new Android.App.NotificationChannel("GARMERO_NOTIFICATIONS", "GARMERO", Android.App.NotificationImportance.High);

                // Overrides the channel id that the NotificationCompatBuilder constructor set.
                notificationBuilder.SetChannelId(chanel.Id);

                manager.CreateNotificationChannel(chanel);
            }

            var notification = notificationBuilder.Build();

            // Posting with an id already in use replaces that notification.
            manager.Notify(notificationBuilder.NotificationId, notification);

            return notification;
        }


        /// <summary>
        /// Ids range from 0 to 99. A tag seen before gets its old id back, so its notification is
        /// replaced: tags "a", "b", "a" give 0, 1, 0. A null tag always takes a new slot. Once more
        /// than 90 ids are held, the map is emptied and numbering restarts at 0, which drops every
        /// earlier tag link.
        /// </summary>
        static int GenerateId(string tag)
        {
            if (tag != null && notifications.ContainsValue(tag))
            {
                return notifications.Where(arg => arg.Value == tag).Select(arg => arg.Key).Single();
            }

            if (notifications.Count > 90)
            {
                notifications = new Dictionary<int, string>();
            }

            for (int i = 0; i < 100; i++)
            {
                if (!notifications.ContainsKey(i))
                {
                    notifications.Add(i, tag);
                    return i;
                }
            }

            return default;
        }
    }
}
