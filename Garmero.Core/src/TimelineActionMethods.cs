/*
 * Sorts TimelineActionEnum events by delivery channel and outcome, and checks whether a raw string
 * names a known timeline action.
 */
using System.Collections.Generic;

namespace Garmero.Core
{
    public static class TimelineActionMethods
    {
        /// <summary>
        /// Matches by substring of the enum name, so any member whose name contains the SMS enum's
        /// name, such as SMS_FAILED, counts as sent by SMS.
        /// </summary>
        public static bool SentFromSms(this TimelineActionEnum eventEnum)
        {
            return eventEnum.ToString().Contains(SendTypeEnum.SMS.ToString());
        }

        public static bool SentFromEmail(this TimelineActionEnum eventEnum)
        {
            return eventEnum.ToString().Contains(SendTypeEnum.EMAIL.ToString());
        }

        public static bool SpamReport(this TimelineActionEnum eventEnum)
        {
            return eventEnum == TimelineActionEnum.EMAIL_SPAMREPORT;
        }

        public static bool Bounce(this TimelineActionEnum eventEnum)
        {
            return eventEnum == TimelineActionEnum.EMAIL_BOUNCE;
        }

        public static bool Dropped(this TimelineActionEnum eventEnum)
        {
            return eventEnum == TimelineActionEnum.EMAIL_DROPPED;
        }

        /// <summary>
        /// Includes the three email problems checked above plus SMS_FAILED, so it is true whenever
        /// SpamReport, Bounce or Dropped is true.
        /// </summary>
        public static bool Failed(this TimelineActionEnum eventEnum)
        {
            return new List<TimelineActionEnum>
                {
                    TimelineActionEnum.SMS_FAILED,
                    TimelineActionEnum.EMAIL_BOUNCE,
                    TimelineActionEnum.EMAIL_SPAMREPORT,
                    TimelineActionEnum.EMAIL_DROPPED
                }
                .Contains(eventEnum);
        }

        public static bool IsCorreios(this TimelineActionEnum eventEnum)
        {
            return eventEnum == TimelineActionEnum.PAYMENT_POSTAL_SERVICE_SENT
                   || eventEnum == TimelineActionEnum.PAYMENT_POSTAL_SERVICE_DELIVERY_FAIL;
        }

        /// <summary>
        /// An exact string match against the names from EnumUtils.GetListEnumString; the input is
        /// not trimmed or case-folded first.
        /// </summary>
        public static bool Exists(string eventActionString)
        {
            var eventActionStringList = EnumUtils.GetListEnumString<TimelineActionEnum>();
            return eventActionStringList.Contains(eventActionString);
        }
    }
}
