/*
 * Sends analytics events to Segment through SegmentManager, either as a bare event name or with
 * properties built from an installment, subscription or timeline event. The shorter overloads
 * delegate to the full ones with a null error message or a null timeline. An errorMessage property
 * is added only when a message is supplied.
 */
namespace Garmero.Droid
{
    using Garmero.Core;
    using Garmero.Core.Managers.Segment;
    using System.Collections.Generic;

    public class Track
    {
        public static void Create(string trackEvent)
        {
            SegmentManager.Track(trackEvent);
        }

        public static void Installment(string trackEvent, InstallmentModel installment)
        {
            Installment(trackEvent, installment, null);
        }

        public static void Installment(string trackEvent, InstallmentModel installment, string errorMessage)
        {
            // A null installment makes this initializer throw NullReferenceException before
            // anything is tracked.
            var dic = new Dictionary<string, object>
            {
                { AnalyticsParameters.installment, installment.Id },
                { AnalyticsParameters.value, installment.Value },
                { AnalyticsParameters.paymentValue, installment.PaymentValue },
                { AnalyticsParameters.installmentCount, installment.InstallmentCount },
                { AnalyticsParameters.expirationDay, installment.ExpirationDay }
            };

            if (errorMessage != null)
                dic.Add(AnalyticsParameters.errorMessage, errorMessage);

            SegmentManager.Track(trackEvent, SegmentManager.CreateProp(dic));
        }

        public static void Subscription(string trackEvent, SubscriptionModel subscription)
        {
            Subscription(trackEvent, subscription, null);
        }

        public static void Subscription(string trackEvent, SubscriptionModel subscription, string errorMessage)
        {
            // The subscription's Cycle is reported under installmentCount and its NextDueDate
            // under expirationDay, reusing the keys of installment events.
            var dic = new Dictionary<string, object>
            {
                { AnalyticsParameters.subscription, subscription.Id },
                { AnalyticsParameters.value, subscription.Value },
                { AnalyticsParameters.installmentCount, subscription.Cycle },
                { AnalyticsParameters.expirationDay, subscription.NextDueDate }
            };

            if (errorMessage != null)
                dic.Add(AnalyticsParameters.errorMessage, errorMessage);

            SegmentManager.Track(trackEvent, SegmentManager.CreateProp(dic));
        }

        public static void Timeline(string trackEvent, string screen)
        {
            // The cast selects the TimelineEventModel overload, which then sends only the screen
            // property.
            Timeline(trackEvent, null as TimelineEventModel, screen);
        }

        public static void Timeline(string trackEvent, TimelineEventModel timeline, string screen)
        {
            var dic = new Dictionary<string, object>
            {
                { AnalyticsParameters.screen, screen },
            };

            if (timeline != null)
            {
                // An interpolated string is never null, so a missing Payment or Id is sent as an
                // empty string.
                var payment = $"{timeline?.Payment?.Id}" ?? "";
                dic.Add(AnalyticsParameters.action, timeline.Action);
                dic.Add(AnalyticsParameters.notificationType, timeline.NotificationType);
                dic.Add(AnalyticsParameters.payment, payment);
                dic.Add(AnalyticsParameters.receiver, timeline.Receiver);
            }

            SegmentManager.Track(trackEvent, SegmentManager.CreateProp(dic));
        }
    }
}
