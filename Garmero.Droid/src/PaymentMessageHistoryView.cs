/*
 * Shows a payment's notification timeline as lists of event rows grouped by day, inside a card.
 * SetPaymentAndFill stores the payment and has the card run a request for the first 20 timeline
 * events. On success the history view is cleared, the events are grouped by calendar day and
 * filtered, and each day that still has events is added as a vertical list of rows. Each row's
 * icon, title and message come from matching the event's action against a few postal and arrival
 * cases, with a fallback to translation keys built from the event's own fields. The stored payment
 * model is read both by the request and by every row, which copies its Id onto the event's payment
 * for click tracking.
 */
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Garmero.Core;
using Garmero.Core.Managers.Segment;
using Xamarin.Essentials;

namespace Garmero.Droid
{
    public class PaymentMessageHistoryView : FrameLayout
    {
        /// <summary>
        /// Null until SetPaymentAndFill runs. Both the request lambda and BuildEventView read it.
        /// </summary>
        private PaymentModel mPaymentModel;
        
        /// <summary>
        /// Runs the timeline request and wraps the list. Its bottom padding is removed once, at
        /// construction.
        /// </summary>
        private Card mCardView;
        
        private HistoryView mHistoryView;

        /// <summary>
        /// Inflates the layout into this frame, then looks up the card and history views in it, so
        /// both lookups depend on those ids existing in the layout.
        /// </summary>
        public PaymentMessageHistoryView(Context context, IAttributeSet attrs) : base(context, attrs)
        {            
            Inflate(context, Resource.Layout.layout_payment_message_history, this);

            mCardView = FindViewById<Card>(Resource.Id.cardView);
            mCardView.RemoveBottomPadding();
            
            mHistoryView = FindViewById<HistoryView>(Resource.Id.historyView);
        }

        internal async Task SetPaymentAndFill(PaymentModel paymentModel)
        {
            mPaymentModel = paymentModel;

            // The card receives the request as a lambda and calls OnRequestSuccessful with the
            // result. Only offset 0 with limit 20 is asked for, so at most the first 20 events
            // reach the timeline.
            await mCardView.Execute(() =>
            {
                return ApiTimelineEventActions.List(mPaymentModel, offset: 0, limit: 20);
            }, OnRequestSuccessful);
        }

        async void OnRequestSuccessful(ApiGenericRequest objApiGenericRequest)
        {
            // Clearing first makes a repeated fill replace the shown days rather than append to
            // them.
            mHistoryView.Clear();

            // Groups by the date part of each parsed EventDate. Events at 09:00 and 17:30 on one
            // day share a group, while an event at 23:59 the day before gets its own. GroupBy
            // keeps groups in the order their first event appears and keeps the response order
            // inside each group.
            List<List<TimelineEventModel>> timelineEvents = ObjectUtils.Cast<ObjectListModel<TimelineEventModel>>(objApiGenericRequest.ResponseList).Data
                                                                                        .GroupBy(u => DateFormat.GetDateFromString(u.EventDate).Date)
                                                                                        .Select(grp => grp.ToList())
                                                                                        .ToList();
            
            foreach(List<TimelineEventModel> dayEventsGroup in timelineEvents)
            {
                // Remove e-mail opened integration and not allowed events
                dayEventsGroup.RemoveAll(timelineEvent => timelineEvent.ActionEnum == TimelineActionEnum.EMAIL_OPENED_INTEGRATION || !NotificationEventMethods.IsAllowed(timelineEvent.NotificationTypeEnum));
                
                // A day whose events were all removed adds nothing. Otherwise the first remaining
                // event's date string is passed to AddHistory for that day's entry.
                if (dayEventsGroup.Any())
                {
                    // Each day is awaited before the next, so days are added in grouping order.
                    await mHistoryView.AddHistory(dayEventsGroup.First().EventDate, BuilDayGroupLayout(dayEventsGroup));
                }
            }
        }

        /// <summary>
        /// Stacks one row per event vertically across the full width.
        /// </summary>
        View BuilDayGroupLayout(List<TimelineEventModel> dayEventsGroup)
        {            
            LinearLayout dayEventsGroupLayout = new LinearLayout(Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
                Orientation = Orientation.Vertical
            };
            
            foreach(TimelineEventModel timelineEvent in dayEventsGroup)
            {
                dayEventsGroupLayout.AddView(BuildEventView(timelineEvent));
                
                // Compares by reference to the list's last element, so dividers go only between
                // rows. A day with three events gives row, divider, row, divider, row.
                if (timelineEvent != dayEventsGroup.Last())
                {
                    ViewUtils.AddLineDivisor(dayEventsGroupLayout, 1);
                }
            }
            
            return dayEventsGroupLayout;
        }

        View BuildEventView(TimelineEventModel timelineEvent)
        {
            // Inflated with no parent. The row is attached to the list by AddView in
            // BuildDayGroupLayout.
            View eventView = LayoutInflater.From(Context).Inflate(Resource.Layout.item_payment_message_history_timeline, null);
                        
            ImageViewUtils.SetImageViewDrawable(eventView, Resource.Id.imageViewPaymentMessageIcon, GetNotificationIcon(timelineEvent));
            TextViewUtils.SetTextViewText(eventView, Resource.Id.textViewPaymentMessageTitle, GetNotificationTitle(timelineEvent));
            TextViewUtils.SetTextViewText(eventView, Resource.Id.textViewPaymentMessageMessage, GetNotificationMessage(timelineEvent));
            // The row shows only the time without seconds; the day is passed to AddHistory with
            // the whole group.
            TextViewUtils.SetTextViewText(eventView, Resource.Id.textViewPaymentMessageDate, DateFormat.TimeWithoutSeconds(DateFormat.GetDateFromString(timelineEvent.EventDate)));

            // Include payment id to be consumed by the segment event
            if (ObjectUtils.IsNotNull(timelineEvent.Payment))
            {
                // This writes onto the event's own payment object, which the click handler below
                // captures.
                timelineEvent.Payment.Id = mPaymentModel.Id;
            }
            
            // Every click sends the timeline-click event with this row's event and the
            // "PaymentScreen" label.
            eventView.Click += (sender, e) =>
            {
                Track.Timeline(AnalyticsEvents.TimelineClick, timelineEvent, "PaymentScreen");
            };
            
            return eventView;
        }

        /// <summary>
        /// Six actions map to fixed string resources. HAS_ARRIVED uses the sent-from-email title,
        /// and PAYMENT_POSTAL_SERVICE_DELIVERY_FAIL uses the sent-from-SMS title.
        /// </summary>
        string GetNotificationTitle(TimelineEventModel timelineEvent)
        {
            if (timelineEvent.ActionEnum == TimelineActionEnum.HAS_ARRIVED)
            {
                return AndroidString.Get(Resource.String.textViewPaymentMessageSentFromEmailTitle);
            }
            
            if (timelineEvent.ActionEnum == TimelineActionEnum.PAYMENT_POSTAL_SERVICE_DELIVERY_FAIL)
            {
                return AndroidString.Get(Resource.String.textViewPaymentMessageSentFromSmsTitle);
            }
            
            if (timelineEvent.ActionEnum == TimelineActionEnum.POSTAL_SERVICE_RETURNED)
            {
                return AndroidString.Get(Resource.String.textViewPaymentMessagePostalServiceReturned);
            }

            if (timelineEvent.ActionEnum == TimelineActionEnum.POSTAL_SERVICE_DELIVERED)
            {
                return AndroidString.Get(Resource.String.textViewPaymentMessagePostalServiceDelivered);
            }
            
            if (timelineEvent.ActionEnum == TimelineActionEnum.POSTAL_SERVICE_WAITING_SIGNATURE)
            {
                return AndroidString.Get(Resource.String.textViewPaymentMessageWaitingSignatureTitle);
            }
            
            if (timelineEvent.ActionEnum == TimelineActionEnum.POSTAL_SERVICE_SIGNED)
            {
                return AndroidString.Get(Resource.String.textViewPaymentMessageSignedTitle);
            }
            
            // For any other action, two dot-joined keys are translated: object plus action, and
            // object plus notification type. The results are joined with a space.
            string actionLangKey = Locales.Translate(StringUtils.Join(SeparatorEnum.DOT, timelineEvent.@object, timelineEvent.Action));
            string notificationTypeLangKey = Locales.Translate(StringUtils.Join(SeparatorEnum.DOT, timelineEvent.@object, timelineEvent.NotificationType));
            return StringUtils.Join(SeparatorEnum.SPACE, actionLangKey, notificationTypeLangKey);
        }
    
        /// <summary>
        /// The six fixed actions are checked first. The first two share the check icon and differ
        /// only in colour.
        /// </summary>
        Drawable GetNotificationIcon(TimelineEventModel timelineEvent)
        {
            if (timelineEvent.ActionEnum == TimelineActionEnum.HAS_ARRIVED)
            {
                return DrawableUtils.GetDrawable(Resource.Drawable.ic_notification_check_24_px, ColorString.PRIMARY);
            }
            
            if (timelineEvent.ActionEnum == TimelineActionEnum.PAYMENT_POSTAL_SERVICE_DELIVERY_FAIL)
            {
                return DrawableUtils.GetDrawable(Resource.Drawable.ic_notification_check_24_px, ColorString.WARNING);
            }
            
            if (timelineEvent.ActionEnum == TimelineActionEnum.POSTAL_SERVICE_RETURNED)
            {
                return DrawableUtils.GetDrawable(Resource.Drawable.ic_postal_service_returned_24, ColorString.WARNING);
            }

            if (timelineEvent.ActionEnum == TimelineActionEnum.POSTAL_SERVICE_DELIVERED)
            {
                return DrawableUtils.GetDrawable(Resource.Drawable.ic_smartphone_24_px, ColorString.PRIMARY);
            }
            
            if (timelineEvent.ActionEnum == TimelineActionEnum.POSTAL_SERVICE_WAITING_SIGNATURE ||
                timelineEvent.ActionEnum == TimelineActionEnum.POSTAL_SERVICE_SIGNED)
            {
                return DrawableUtils.GetDrawable(Resource.Drawable.ic_postal_service_delivery_24_px, ColorString.PRIMARY);
            }
            
            // For the remaining actions the colour comes from Failed(), and the icon comes from
            // the first predicate that matches, in this order: spam report, bounce or dropped,
            // SMS, email.
            Color eventColor = timelineEvent.ActionEnum.Failed() ? ColorUtils.WARNING : ColorUtils.PRIMARY;

            if (timelineEvent.ActionEnum.SpamReport())
            {
                return DrawableUtils.GetDrawable(Resource.Drawable.ic_spam_24_px, eventColor);
            }
            
            if (timelineEvent.ActionEnum.Bounce() || timelineEvent.ActionEnum.Dropped())
            {
                return DrawableUtils.GetDrawable(Resource.Drawable.ic_notification_alert_24_px, eventColor);
            }
            
            if (timelineEvent.ActionEnum.SentFromSms())
            {
                return DrawableUtils.GetDrawable(Resource.Drawable.ic_smartphone_24_px, eventColor);
            }
            
            if (timelineEvent.ActionEnum.SentFromEmail())
            {
                return DrawableUtils.GetDrawable(Resource.Drawable.ic_postal_service_delivery_24_px, eventColor);
            }

            // No predicate matched, so the caller receives a null drawable for the icon view.
            return null;
        }
        
        string GetNotificationMessage(TimelineEventModel timelineEvent)
        {
            // For SMS events this variable holds the mobile phone rather than an email address.
            string email = timelineEvent.ActionEnum.SentFromSms() ? timelineEvent.MobilePhone : timelineEvent.Email;
            
            string paymentInvoice = "";
            string paymentValue = "";
            string paymentOriginalValue = "";
            string paymentEstimatedDelivery = "";

            // Picks the customer or store wording based on who received the event.
            string subscriber = EnumUtils.IsCustomer(timelineEvent.ReceiverEnum) ? AndroidString.Get(Resource.String.textViewPaymentMessageSubscriberCustomer) : AndroidString.Get(Resource.String.textViewPaymentMessageSubscriberStore);
            
            // Without a payment, the invoice, value, original value and estimated delivery stay
            // empty strings in the templates below.
            if(!(timelineEvent.Payment is null))
            {
                paymentInvoice = timelineEvent.Payment.InvoiceNumber;
                paymentValue = ValueFormat.FormatWithCurrencySymbol(timelineEvent.Payment.Value);
                paymentOriginalValue = ValueFormat.FormatWithCurrencySymbol(timelineEvent.Payment.OriginalValue);
                paymentEstimatedDelivery = DateFormat.GetDateStringFormatted(timelineEvent.Payment.EstimatedDeliveryDate);
            }

            if (!string.IsNullOrEmpty(email))
            {
                email = " (" + email + ")";
            }
            
            string emailTypeKey;
            // Postal notifications name a physical address; every other type names an email.
            if (timelineEvent.NotificationTypeEnum == NotificationEventEnum.POSTAL)
            {
                emailTypeKey = AndroidString.Get(Resource.String.textViewPaymentMessageSubscriberPhysicalAddress);
            }
            else
            {
                emailTypeKey = AndroidString.Get(Resource.String.textViewPaymentMessageSubscriberEmail);
            }

            // SENT_TO_BANK is checked before the notification type, so it wins even for postal or
            // manual events.
            if (timelineEvent.ActionEnum == TimelineActionEnum.SENT_TO_BANK)
            {
                string paymentActionLangKey = Locales.Translate(StringUtils.Join(SeparatorEnum.DOT, "timelineEvent_message", timelineEvent.Action));

                return string.Format(paymentActionLangKey, emailTypeKey, email);
            }
            
            // Postal and manual types use a three-part key of prefix, type and action. Because
            // this check comes first, the POSTAL_SERVICE_* branches below are reached only for
            // other notification types.
            if (timelineEvent.NotificationTypeEnum == NotificationEventEnum.POSTAL || timelineEvent.NotificationTypeEnum == NotificationEventEnum.MANUAL)
            {
                string paymentActionLangKey = Locales.Translate(StringUtils.Join(SeparatorEnum.DOT, "timelineEvent_message", timelineEvent.NotificationType, timelineEvent.Action));
                
                return string.Format(paymentActionLangKey, subscriber, email, emailTypeKey);
            }
            
            // The returned-item template gets the address wording plus the current and original
            // formatted values.
            if (timelineEvent.ActionEnum == TimelineActionEnum.POSTAL_SERVICE_RETURNED)
            {
                string paymentActionLangKey = Locales.Translate(StringUtils.Join(SeparatorEnum.DOT, "timelineEvent_message", timelineEvent.Action));
                
                return string.Format(paymentActionLangKey, emailTypeKey, paymentValue, paymentOriginalValue);
            }
            
            if (timelineEvent.ActionEnum == TimelineActionEnum.POSTAL_SERVICE_DELIVERED)
            {
                string paymentActionLangKey = Locales.Translate(StringUtils.Join(SeparatorEnum.DOT, "timelineEvent_message", timelineEvent.Action));
                
                return string.Format(paymentActionLangKey, subscriber, email, emailTypeKey);
            }

            if (timelineEvent.ActionEnum == TimelineActionEnum.POSTAL_SERVICE_WAITING_SIGNATURE)
            {
                string paymentActionLangKey = Locales.Translate(StringUtils.Join(SeparatorEnum.DOT, "timelineEvent_message", timelineEvent.Action));
                
                return string.Format(paymentActionLangKey, subscriber, email, emailTypeKey);
            }

            if (timelineEvent.ActionEnum == TimelineActionEnum.POSTAL_SERVICE_SIGNED)
            {
                string paymentActionLangKey = Locales.Translate(StringUtils.Join(SeparatorEnum.DOT, "timelineEvent_message", timelineEvent.Action));
                
                return string.Format(paymentActionLangKey, subscriber, email, emailTypeKey);
            }
            
            // The arrival template gets the payment-book wording and the estimated delivery date,
            // which is empty if there is no payment.
            if (timelineEvent.ActionEnum == TimelineActionEnum.HAS_ARRIVED)
            {
                string paymentActionLangKey = Locales.Translate(StringUtils.Join(SeparatorEnum.DOT, "timelineEvent_message", timelineEvent.Action));
                
                return string.Format(paymentActionLangKey, AndroidString.Get(Resource.String.textViewPaymentMessageSubscriberPaymentBook), paymentEstimatedDelivery);
            }
            
            // Requires a payment, since its fail reason builds the key. A delivery-fail event
            // without a payment falls through to the generic message.
            if (timelineEvent.ActionEnum == TimelineActionEnum.PAYMENT_POSTAL_SERVICE_DELIVERY_FAIL && !(timelineEvent.Payment is null))
            {
                string paymentActionLangKey = Locales.Translate(StringUtils.Join(SeparatorEnum.DOT, "timelineEvent_message", timelineEvent.Action));
                
                string paymentDeliveryFailReason = Locales.Translate(StringUtils.Join(SeparatorEnum.DOT, "timelineEvent_delivery_fail_reason", timelineEvent.Payment.DeliveryFailReason));
                
                // Any reason other than incorrect address is placed into an extra fail-reason
                // template with a leading space. An incorrect address passes the bare translated
                // reason.
                if (timelineEvent.Payment.DeliveryFailReason != PostalServiceDeliveryFailReason.INCORRECT_ADDRESS.ToString())
                {
                    paymentDeliveryFailReason = " " + string.Format(AndroidString.Get(Resource.String.textViewPaymentMessagePostalServiceFailReason), paymentDeliveryFailReason);
                }
                
                return string.Format(paymentActionLangKey, AndroidString.Get(Resource.String.textViewPaymentMessageSubscriberPaymentBook), paymentDeliveryFailReason);
            }
            
            // Generic fallback: four arguments are supplied, and each translated template uses
            // whichever placeholders it contains.
            string notificationTypeKey = Locales.Translate(StringUtils.Join(SeparatorEnum.DOT, "timelineEvent_message", timelineEvent.NotificationType));
            string actionKey = Locales.Translate(StringUtils.Join(SeparatorEnum.DOT, "timelineEvent_message", timelineEvent.Action));

            return string.Format(actionKey, subscriber, email, notificationTypeKey, emailTypeKey);
        }
    }
}
