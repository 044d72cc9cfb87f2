using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Garmero.Core;

namespace Garmero.Droid
{
    /// <summary>
    /// Wizard step for a customer created in the wizard: which messages the customer gets, by
    /// e-mail and SMS, for each charge event. A channel is offered only when the customer has the
    /// matching contact. The choices become the model's Notifications, and the wizard goes on to
    /// the invoice step or the summary.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class WizardNotificationsActivity : BaseCompatActivity
    {
        private const string PAYMENT_MODEL_PARAM = "paymentModel";

        /// <summary>
        /// Event, schedule and offset of each row, with the e-mail and SMS check box ids.
        /// </summary>
        private static readonly (Core.NotificationEventEnum Event, Core.NotificationScheduleEnum Schedule, int? Offset, int EmailId, int SmsId)[] Rows =
        {
            (Core.NotificationEventEnum.PAYMENT_CREATED, Core.NotificationScheduleEnum.IMMEDIATELY, null, Resource.Id.notification_created_email, Resource.Id.notification_created_sms),
            (Core.NotificationEventEnum.PAYMENT_DUEDATE_WARNING, Core.NotificationScheduleEnum.BEFORE, 10, Resource.Id.notification_duedate_warning_email, Resource.Id.notification_duedate_warning_sms),
            (Core.NotificationEventEnum.PAYMENT_OVERDUE, Core.NotificationScheduleEnum.AFTER, 0, Resource.Id.notification_overdue_email, Resource.Id.notification_overdue_sms),
            (Core.NotificationEventEnum.PAYMENT_RECEIVED, Core.NotificationScheduleEnum.IMMEDIATELY, null, Resource.Id.notification_received_email, Resource.Id.notification_received_sms),
        };

        private PaymentWizardModel mPaymentModel;

        protected override int LayoutResource => Resource.Layout.wizard_notifications_activity;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetToolbarTitle("Notificações");

            mPaymentModel = IntentUtils.GetModel<PaymentWizardModel>(Intent, PAYMENT_MODEL_PARAM);

            bool hasEmail = !string.IsNullOrEmpty(mPaymentModel.CustomerEmail);
            bool hasMobilePhone = !string.IsNullOrEmpty(mPaymentModel.CustomerMobilePhone);

            foreach (var row in Rows)
            {
                SetUpCheckBox(row.EmailId, hasEmail);
                SetUpCheckBox(row.SmsId, hasMobilePhone);
            }

            var continueButton = FindViewById<GarmeroButton>(Resource.Id.continue_button);
            continueButton.OnClick = OpenNextStep;
        }

        private void SetUpCheckBox(int resId, bool available)
        {
            var checkBox = FindViewById<CheckBox>(resId);
            checkBox.Enabled = available;
            checkBox.Checked = available;
        }

        /// <summary>
        /// Every row and channel is sent, unchecked ones as disabled, so the new customer's
        /// settings are complete.
        /// </summary>
        private void OpenNextStep()
        {
            var notifications = new List<WizardNotification>();

            foreach (var row in Rows)
            {
                notifications.Add(BuildNotification(row.Event, row.Schedule, row.Offset, Core.NotificationType.EMAIL, row.EmailId));
                notifications.Add(BuildNotification(row.Event, row.Schedule, row.Offset, Core.NotificationType.SMS, row.SmsId));
            }

            mPaymentModel.Notifications = notifications;

            WizardUtils.ResolveNextStep(this, Intent.Extras ?? new Bundle(), mPaymentModel);
        }

        private WizardNotification BuildNotification(Core.NotificationEventEnum notificationEvent, Core.NotificationScheduleEnum schedule, int? offset, Core.NotificationType type, int checkBoxId)
        {
            return new WizardNotification
            {
                Event = notificationEvent.ToString(),
                Type = type.ToString(),
                Receiver = Core.NotificationReceiver.CUSTOMER.ToString(),
                Schedule = schedule.ToString(),
                Offset = offset,
                Disabled = !FindViewById<CheckBox>(checkBoxId).Checked
            };
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        public static void Start(Activity activity, Bundle extras, PaymentWizardModel paymentWizardModel)
        {
            var intent = new Intent(activity, typeof(WizardNotificationsActivity));

            if (extras != null)
            {
                intent.PutExtras(extras);
            }

            IntentUtils.PutModel(intent, PAYMENT_MODEL_PARAM, paymentWizardModel);

            activity.StartActivity(intent);
        }
    }
}
