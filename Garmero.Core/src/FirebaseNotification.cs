/*
 * Turns a push payload dictionary into a typed notification and interprets two of its fields.
 * Build reads each field by a flat key, mostly under the gcm.notification prefix, and returns null
 * only when the dictionary itself is null. After building, ActionEnum and IsGarmero interpret the
 * raw Action and Sender strings, so those strings are the only input they depend on.
 */
using System;
using System.Collections.Generic;

namespace Garmero.Core
{
    public class FirebaseNotification
    {
        public string GoogleMessageId { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string Icon { get; set; }
        public string LargeIcon { get; set; }
        public string Body { get; set; }
        public string Color { get; set; }
        public string Sound { get; set; }
        public bool SoundEnabled { get; set; }
        public string ClickAction { get; set; }
        public string Tag { get; set; }
        public bool Vibrate { get; set; }
        public string LightsColor { get; set; }
        public string Sender { get; set; }
        public string Action { get; set; }

        /// <summary>
        /// Only the exact lowercase sender "garmero" matches; the comparison is case-sensitive.
        /// </summary>
        public bool IsGarmero()
        {
            return Sender == "garmero";
        }

        public FirebaseActionEnum ActionEnum
        {
            get
            {
                try
                {
                    // If EnumUtils throws for this string, for example on a missing or unmatched
                    // action, NONE is returned instead of the exception.
                    return EnumUtils.GetEnum<FirebaseActionEnum>(Action);
                }
                catch
                {
                    return FirebaseActionEnum.NONE;
                }
            }
        }

        public static FirebaseNotification Build(Dictionary<string, object> info)
        {
            // Only a null dictionary yields null, while an empty one still produces an object.
            if (!ObjectUtils.IsNotNull(info))
            {
                return null;
            }

            // SoundEnabled and Vibrate are false when their key yields null. Otherwise
            // Boolean.Parse runs, and it accepts true or false in any letter case. Any other text
            // throws out of Build, since nothing here catches it.
            return new FirebaseNotification()
            {
                GoogleMessageId = CollectionUtils.GetValue(info, "google.message_id"),
                Title = CollectionUtils.GetValue(info, "gcm.notification.title"),
                SubTitle = CollectionUtils.GetValue(info, "gcm.notification.subtitle"),
                Body = CollectionUtils.GetValue(info, "gcm.notification.body"),
                Icon = CollectionUtils.GetValue(info, "gcm.notification.icon"),
                LargeIcon = CollectionUtils.GetValue(info, "gcm.notification.largeIcon"),
                Color = CollectionUtils.GetValue(info, "gcm.notification.color"),
                Sound = CollectionUtils.GetValue(info, "gcm.notification.sound"),
                SoundEnabled = CollectionUtils.GetValue(info, "gcm.notification.sound2") != null && Boolean.Parse(CollectionUtils.GetValue(info, "gcm.notification.sound2")),
                ClickAction = CollectionUtils.GetValue(info, "gcm.notification.clickAction"),
                Tag = CollectionUtils.GetValue(info, "gcm.notification.tag"),
                Vibrate = CollectionUtils.GetValue(info, "gcm.notification.vibrate") != null && Boolean.Parse(CollectionUtils.GetValue(info, "gcm.notification.vibrate")),
                LightsColor = CollectionUtils.GetValue(info, "gcm.notification.lightsColor"),
                Sender = CollectionUtils.GetValue(info, "gcm.notification.sender"),
                Action = CollectionUtils.GetValue(info, "action")
            };
        }
    }
}
