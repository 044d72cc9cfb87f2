/*
 * Carries one history event with Action, NotificationType and Receiver as raw strings; three
 * read-only properties parse each one through EnumUtils whenever they are read.
 */
namespace Garmero.Core
{
    /// <summary>
    /// One event in a charge's history (a notification sent, a payment made...).
    /// </summary>
    public class TimelineEventModel
    {
        /// <summary>
        /// The @ prefix lets the C# keyword object serve as a property name.
        /// </summary>
        public string @object { get; set; }
        public string Action { get; set; }
        public string EventDate { get; set; }
        public string NotificationType { get; set; }
        public string Receiver { get; set; }
        public string Email { get; set; }
        public string MobilePhone { get; set; }
        public PaymentModel Payment { get; set; }

        /// <summary>
        /// There are no setters, so change the string properties to change what these return.
        /// </summary>
        public TimelineActionEnum ActionEnum => EnumUtils.GetEnum<TimelineActionEnum>(Action);

        public NotificationEventEnum NotificationTypeEnum => EnumUtils.GetEnum<NotificationEventEnum>(NotificationType);

        public NotificationReceiver ReceiverEnum => EnumUtils.GetEnum<NotificationReceiver>(Receiver);
    }
}
