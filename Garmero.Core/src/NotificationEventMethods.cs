/*
 * Groups NotificationEventEnum values into pending, overdue and received lists, and defines which
 * events the app allows. Every method returns a new list, so a caller's changes do not carry over
 * to later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Core
{
    public static class NotificationEventMethods
    {
        public static List<NotificationEventEnum> GetPendingNotificationsList()
        {
            return new List<NotificationEventEnum>
            {
                NotificationEventEnum.PAYMENT_CREATED,
                NotificationEventEnum.PAYMENT_UPDATED,
                NotificationEventEnum.PAYMENT_DUEDATE_WARNING,
                NotificationEventEnum.SEND_LINHA_DIGITAVEL
            };
        }

        public static List<NotificationEventEnum> GetOverdueNotificationsList()
        {
            return new List<NotificationEventEnum>
            {
                NotificationEventEnum.CUSTOMER_PAYMENT_OVERDUE,
                NotificationEventEnum.PAYMENT_OVERDUE
            };
        }

        public static List<NotificationEventEnum> GetReceivedNotificationsList()
        {
            return new List<NotificationEventEnum>
            {
                NotificationEventEnum.CUSTOMER_PAYMENT_RECEIVED,
                NotificationEventEnum.PAYMENT_RECEIVED
            };
        }

        /// <summary>
        /// The allowed list overlaps the groups. Every pending event is allowed, but only the
        /// customer variants of overdue and received are; PAYMENT_OVERDUE and PAYMENT_RECEIVED are
        /// not.
        /// </summary>
        public static List<NotificationEventEnum> AllowedNotificationEventsList()
        {
            return new List<NotificationEventEnum>
            {
                NotificationEventEnum.CREDIT_CARD_EXPIRED,
                NotificationEventEnum.SEND_LINHA_DIGITAVEL,
                NotificationEventEnum.PAYMENT_UPDATED,
                NotificationEventEnum.CUSTOMER_PAYMENT_OVERDUE,
                NotificationEventEnum.CUSTOMER_PAYMENT_RECEIVED,
                NotificationEventEnum.PAYMENT_CREATED,
                NotificationEventEnum.PAYMENT_DUEDATE_WARNING,
                NotificationEventEnum.PAYMENT_DELETED,
                NotificationEventEnum.PAYMENT_RESTORED
            };
        }

        /// <summary>
        /// NONE is rejected before the lookup. NONE is also absent from the allowed list, so the
        /// result is false either way.
        /// </summary>
        public static bool IsAllowed(this NotificationEventEnum notificationEventEnum)
        {
            return notificationEventEnum != NotificationEventEnum.NONE
                   && AllowedNotificationEventsList().Contains(notificationEventEnum);
        }
    }
}
