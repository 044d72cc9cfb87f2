/*
 * Describes one notification setting, with enabled and allowed flags per channel for provider and
 * customer, and classifies its event. Event and Schedule are raw strings. They are converted to
 * enums on each read and fall back to NONE when conversion throws. The three classification checks
 * look the converted event up in lists supplied by NotificationEventMethods.
 */
using System;
using System.Linq;

namespace Garmero.Core
{
    public class NotificationModel
    {
        /// <summary>
        /// The @ prefix lets the reserved word object serve as a property name.
        /// </summary>
        public string @object { get; set; }
        public string Id { get; set; }
        public string Customer { get; set; }
        public bool Enabled { get; set; }
        public bool EmailEnabledForProvider { get; set; }
        public bool SmsEnabledForProvider { get; set; }
        public bool EmailEnabledForCustomer { get; set; }
        public bool SmsEnabledForCustomer { get; set; }
        public bool PhoneCallEnabledForCustomer { get; set; }
        public bool SmsAllowedForProvider { get; set; }
        public bool EmailAllowedForProvider { get; set; }
        public string Event { get; set; }
        public string Schedule { get; set; }
        public int ScheduleOffset { get; set; }
        public bool Deleted { get; set; }
        public int FlagId { get; set; }
        
        public bool UpdateBlocked { get; set; }

        public NotificationEventEnum EventEnum
        {
            get
            {
                try
                {
                    // Any exception from EnumUtils, such as on a null or unmatched event, yields
                    // NONE.
                    return EnumUtils.GetEnum<NotificationEventEnum>(Event);
                }
                catch
                {
                    return NotificationEventEnum.NONE;
                }
            }
        }

        public NotificationScheduleEnum ScheduleEnum
        {
            get
            {
                try
                {
                    // Any exception from EnumUtils yields NONE, as with the event.
                    return EnumUtils.GetEnum<NotificationScheduleEnum>(Schedule);
                }
                catch
                {
                    return NotificationScheduleEnum.NONE;
                }
            }
        }

        public bool IsPendingNotification()
        {
            // An event that failed to convert becomes NONE and is then matched like any other
            // value, so the check is true only if the list contains NONE.
            return NotificationEventMethods.GetPendingNotificationsList().Contains(EventEnum);
        }

        public bool IsOverdueNotification()
        {
            return NotificationEventMethods.GetOverdueNotificationsList().Contains(EventEnum);
        }

        public bool IsReceivedNotification()
        {
            return NotificationEventMethods.GetReceivedNotificationsList().Contains(EventEnum);
        }
    }
}
