/*
 * Builds a customer's notification settings card: it inflates its layout, loads the customer's
 * notifications through the card's Execute call, and puts one inflated row per notification into a
 * pending, overdue or received expandable section. UpdateItem binds each row's switches and offset
 * spinner. Their handlers call the two save methods, which rebind the row from the server's reply,
 * or from the previous model when the save fails. A dictionary keyed by row counts the saves in
 * flight for that row. UpdateItem leaves a row alone while its count is above zero, and a save
 * whose row was dropped by a rebuild only removes its progress bar. Rows are found again through
 * the sequential id they are given at build time, and SetData must be called before any row
 * exists.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Components.CustomViews;

namespace Garmero.Droid.Views.MyCustomers.Customer.Detail.Views
{
    public class CustomerNotificationView
    {
        /// <summary>
        /// Sections that hold the rows, chosen by the notification's pending, overdue or received
        /// state in BuildNotificationLayout.
        /// </summary>
        private ExpandCollapseView mPendingNotificationsView;
        private ExpandCollapseView mOverdueNotificationsView;
        private ExpandCollapseView mReceivedNotificationsView;

        private Card mCard;

        private BaseCompatActivity mBaseActivity;

        private CustomerModel mCustomerModel;

        /// <summary>
        /// Number of saves in flight per row view. Rows are added with 0 at build time, and the
        /// whole map is cleared on every rebuild. The save methods test ContainsKey after their
        /// await to tell whether their row still belongs to the current layout.
        /// </summary>
        private Dictionary<View, int> mCustomSemaphore;

        /// <summary>
        /// Created inside View.Post, so it stays null until that posted action runs. Only the call
        /// switch handler uses it.
        /// </summary>
        private GarmeroSnackbar mGarmeroSnackbar;

        public View View;
        public CustomerNotificationView(BaseCompatActivity baseActivity)
        {
            mBaseActivity = baseActivity;
            mCustomSemaphore = new Dictionary<View, int>();

            // Inflated without a parent, so the caller must attach View to its own hierarchy.
            View = mBaseActivity.LayoutInflater.Inflate(Resource.Layout.customer_notification_view, null);

            mCard = View.FindViewById<Card>(Resource.Id.cardView);
            View.Post(() =>
            {
                mGarmeroSnackbar = new GarmeroSnackbar(View);
            });

            mPendingNotificationsView = View.FindViewById<ExpandCollapseView>(Resource.Id.pendingNotificationsView);
            mOverdueNotificationsView = View.FindViewById<ExpandCollapseView>(Resource.Id.overdueNotificationsView);
            mReceivedNotificationsView = View.FindViewById<ExpandCollapseView>(Resource.Id.receivedNotificationsView);
        }

        /// <summary>
        /// Clears all three sections before the request, so old rows disappear even if the request
        /// fails. mCustomerModel is set before the rows are built because UpdateItem reads the
        /// customer's email and phone numbers from it.
        /// </summary>
        internal async void SetData(CustomerModel customerModel)
        {
            mPendingNotificationsView.RemoveViews();
            mOverdueNotificationsView.RemoveViews();
            mReceivedNotificationsView.RemoveViews();

            mCustomerModel = customerModel;

            await mCard.Execute(() => ApiNotificationActions.List(mCustomerModel.Id), (ApiGenericRequest apiGenericRequest) =>
            {
                // The cast assumes the list response holds an ObjectListModel of
                // NotificationModel. Any other type throws an InvalidCastException inside the
                // callback.
                var notificationListModel = (ObjectListModel<NotificationModel>) apiGenericRequest.ResponseList;
                BuildNotificationLayout(notificationListModel.Data);
            });
        }

        private void BuildNotificationLayout(List<NotificationModel> notificationList)
        {
            // Dropping the old keys makes any save still awaiting for a discarded row see
            // ContainsKey false and stop without touching the UI.
            mCustomSemaphore.Clear();
            var lastFlagId = 0;
            foreach (var notification in notificationList)
            {
                var notificationRow = mBaseActivity.LayoutInflater.Inflate(Resource.Layout.customer_notification_row, null);

                // Ids count up from 1 for each load. For example, the third notification gets
                // FlagId 3, and its row gets Id 3. GetViewFromNotification later finds the row by
                // this id, so the model's FlagId and the row Id must stay equal.
                notification.FlagId = ++lastFlagId;
                notificationRow.Id = notification.FlagId;

                // A notification that matches none of the three states is added to no section, but
                // it still gets a map entry and is bound.
                if (notification.IsPendingNotification())
                {
                    mPendingNotificationsView.AddNewView(notificationRow);
                }
                else if (notification.IsOverdueNotification())
                {
                    mOverdueNotificationsView.AddNewView(notificationRow);
                }
                else if (notification.IsReceivedNotification())
                {
                    mReceivedNotificationsView.AddNewView(notificationRow);
                }

                // The entry must exist before UpdateItem runs, because UpdateItem reads it with
                // the indexer, which throws for a missing key. Each row is freshly inflated, so
                // Add never meets a duplicate key.
                mCustomSemaphore.Add(notificationRow, 0);
                UpdateItem(notificationRow, notification);
            }
        }

        /// <summary>
        /// Skips the row while any save on it is pending. If two switches on one row are saving,
        /// the first reply lowers the count from 2 to 1 and is skipped. The second lowers it to 0
        /// and rebinds the row with its own reply.
        /// </summary>
        public void UpdateItem(View view, NotificationModel notification)
        {
            if (mCustomSemaphore[view] > 0) return;

            TextView notificationDescriptionText = view.FindViewById<TextView>(Resource.Id.descriptionTxt);
            Spinner notificationSpinner = view.FindViewById<Spinner>(Resource.Id.spinner);

            AndroidX.AppCompat.Widget.SwitchCompat switchEmailProvider = view.FindViewById<AndroidX.AppCompat.Widget.SwitchCompat>(Resource.Id.switchEmailProvider);
            AndroidX.AppCompat.Widget.SwitchCompat switchSmsProvider = view.FindViewById<AndroidX.AppCompat.Widget.SwitchCompat>(Resource.Id.switchSmsProvider);
            AndroidX.AppCompat.Widget.SwitchCompat switchEmailCustomer = view.FindViewById<AndroidX.AppCompat.Widget.SwitchCompat>(Resource.Id.switchEmailCustomer);
            AndroidX.AppCompat.Widget.SwitchCompat switchSmsCustomer = view.FindViewById<AndroidX.AppCompat.Widget.SwitchCompat>(Resource.Id.switchSmsCustomer);
            AndroidX.AppCompat.Widget.SwitchCompat switchCallCustomer = view.FindViewById<AndroidX.AppCompat.Widget.SwitchCompat>(Resource.Id.switchCallCustomer);

            // Only overdue notifications show the phone call switch. For every other row its
            // parent is hidden.
            if (!notification.IsOverdueNotification())
            {
                ViewVisibilityUtils.SetParentVisible(switchCallCustomer, false);
            }

            // Listeners are removed before Checked and the spinner are set, so these programmatic
            // changes do not trigger saves.
            switchEmailProvider.SetOnCheckedChangeListener(null);
            switchSmsProvider.SetOnCheckedChangeListener(null);
            switchEmailCustomer.SetOnCheckedChangeListener(null);
            switchSmsCustomer.SetOnCheckedChangeListener(null);
            switchCallCustomer.SetOnCheckedChangeListener(null);
            notificationSpinner.OnItemSelectedListener = null;

            switchEmailProvider.Checked = notification.EmailEnabledForProvider;
            switchSmsProvider.Checked = notification.SmsEnabledForProvider;
            switchEmailCustomer.Checked = notification.EmailEnabledForCustomer;
            switchSmsCustomer.Checked = notification.SmsEnabledForCustomer;
            switchCallCustomer.Checked = notification.PhoneCallEnabledForCustomer;

            // Alpha 0.54 marks a switch as locked, and the check handlers below read it back to
            // decide that. Provider switches are locked only by the Allowed flags, not by
            // UpdateBlocked.
            if (notification.EmailAllowedForProvider == false)
            {
                switchEmailProvider.SetParentAlpha(0.54f);
            }
            else
            {
                switchEmailProvider.ResetParentAlpha();
            }

            if (notification.SmsAllowedForProvider == false)
            {
                switchSmsProvider.SetParentAlpha(0.54f);
            }
            else
            {
                switchSmsProvider.ResetParentAlpha();
            }

            // The customer email switch is locked when the customer has no email or the
            // notification's update is blocked.
            if (string.IsNullOrEmpty(mCustomerModel.Email) || notification.UpdateBlocked)
            {
                switchEmailCustomer.SetParentAlpha(0.54f);
            }
            else
            {
                switchEmailCustomer.ResetParentAlpha();
            }

            if (string.IsNullOrEmpty(mCustomerModel.MobilePhone) || notification.UpdateBlocked)
            {
                switchSmsCustomer.SetParentAlpha(0.54f);
            }
            else
            {
                switchSmsCustomer.ResetParentAlpha();
            }

            // Because && binds tighter than ||, this reads as (no mobile and no phone) or blocked.
            // A customer with only a landline keeps the call switch unlocked.
            if (StringUtils.IsNullOrEmpty(mCustomerModel.MobilePhone) && StringUtils.IsNullOrEmpty(mCustomerModel.Phone)  || notification.UpdateBlocked)
            {
                switchCallCustomer.SetParentAlpha(0.54f);
            }
            else
            {
                switchCallCustomer.ResetParentAlpha();
            }

            // Event and Schedule arrive as strings. They are parsed here so the branches at the
            // end can compare enum values.
            var eventType = EnumUtils.GetEnum<NotificationEventEnum>(notification.Event);
            var scheduleType = EnumUtils.GetEnum<NotificationScheduleEnum>(notification.Schedule);

            // A locked switch undoes the user's toggle. The explanatory toast appears only when
            // the lock comes from missing data or permission, not from UpdateBlocked.
            switchEmailProvider.SetOnCheckedChanged(async (isChecked) =>
            {
                if (switchEmailProvider.GetParentAlpha() != 1f)
                {
                    if (!notification.UpdateBlocked)
                    {
                        CustomToast.Create(Resource.String.error_notification_update_email_locked_provider);
                    }
                    switchEmailProvider.Checked = !isChecked;
                    return;
                }

                // The switch is passed as the view to disable during the save and as the anchor
                // for the progress bar.
                await SaveNotificationType(notification, NotificationReceiver.PROVIDER, NotificationType.EMAIL, isChecked, switchEmailProvider);
            });

            switchSmsProvider.SetOnCheckedChanged(async (isChecked) =>
            {
                if (switchSmsProvider.GetParentAlpha() != 1f)
                {
                    if (!notification.UpdateBlocked)
                    {
                        CustomToast.Create(Resource.String.error_notification_update_sms_locked_provider);
                    }
                    switchSmsProvider.Checked = !isChecked;
                    return;
                }

                await SaveNotificationType(notification, NotificationReceiver.PROVIDER, NotificationType.SMS, isChecked, switchSmsProvider);
            });

            switchEmailCustomer.SetOnCheckedChanged(async (isChecked) =>
            {
                if (switchEmailCustomer.GetParentAlpha() != 1f)
                {
                    if (!notification.UpdateBlocked)
                    {
                        CustomToast.Create(Resource.String.error_notification_update_email_locked_customer);
                    }
                    switchEmailCustomer.Checked = !isChecked;
                    return;
                }

                await SaveNotificationType(notification, NotificationReceiver.CUSTOMER, NotificationType.EMAIL, isChecked, switchEmailCustomer);
            });

            switchSmsCustomer.SetOnCheckedChanged(async (isChecked) =>
            {
                if (switchSmsCustomer.GetParentAlpha() != 1f)
                {
                    if (!notification.UpdateBlocked)
                    {
                        CustomToast.Create(Resource.String.error_notification_update_sms_locked_customer);
                    }
                    switchSmsCustomer.Checked = !isChecked;
                    return;
                }

                await SaveNotificationType(notification, NotificationReceiver.CUSTOMER, NotificationType.SMS, isChecked, switchSmsCustomer);
            });

            switchCallCustomer.SetOnCheckedChanged(async (isChecked) =>
            {
                if (switchCallCustomer.GetParentAlpha() != 1f)
                {
                    if (!notification.UpdateBlocked)
                    {
                        CustomToast.Create(Resource.String.error_notification_update_call_customer);
                    }
                    switchCallCustomer.Checked = !isChecked;
                    return;
                }

                // Turning calls on first shows an indefinite snackbar with the call fee in
                // currency format. The save runs whether or not the user dismisses it.
                if (isChecked)
                {
                    string value = ValueFormat.FormatWithCurrencySymbol(SharedUserConfig.PhoneCallNotificationFee, false);

                    mGarmeroSnackbar.WithText(Resource.String.label_notification_call_toggle, value)
                        .WithLength(GarmeroSnackbarLength.INDEFINITE)
                        .WithActionText(Resource.String.label_ok)
                        .Show(true);               
                }

                await SaveNotificationType(notification, NotificationReceiver.CUSTOMER, NotificationType.PHONE_CALL, isChecked, switchCallCustomer);
            });

            // Only two cases get an editable spinner: a reminder before the due date with a
            // positive offset, and repeated overdue notices. Every other case gets a fixed
            // translated text and a hidden spinner. The spinner is disabled, but still shown, when
            // the update is blocked.
            if (eventType == NotificationEventEnum.PAYMENT_DUEDATE_WARNING && scheduleType == NotificationScheduleEnum.BEFORE && notification.ScheduleOffset > 0)
            {
                notificationDescriptionText.Text = "Enviar as cobranças:";
                ViewVisibilityUtils.SetVisible(notificationSpinner, true);
                notificationSpinner.Enabled = !notification.UpdateBlocked;

                var adapter = new SpinnerNotificationAdapter(mBaseActivity, notificationSpinner, Global.BeforeOverdueNotificationDays) { ComplementText = "dias antes do vencimento" };
                notificationSpinner.Adapter = adapter;
                // The selection is set before the listener is attached, and SaveNotificationOffset
                // ignores a selection equal to the current offset. Together these keep the initial
                // selection from sending a save.
                notificationSpinner.SetSelection(adapter.GetPosition(notification.ScheduleOffset));
                notificationSpinner.OnItemSelectedListener = new CustomOnSpinnerItemSelectListener(async pos =>
                {
                    await SaveNotificationOffset(notification, adapter.GetItem(pos), notificationSpinner);
                });
            }
            else if (eventType == NotificationEventEnum.PAYMENT_OVERDUE && scheduleType == NotificationScheduleEnum.AFTER)
            {
                notificationDescriptionText.Text = "Enviar as cobranças vencidas a cada:";
                ViewVisibilityUtils.SetVisible(notificationSpinner, true);
                notificationSpinner.Enabled = !notification.UpdateBlocked;

                var adapter = new SpinnerNotificationAdapter(mBaseActivity, notificationSpinner, Global.AfterOverdueNotificationDays) { ComplementText = "dias após o vencimento" };
                notificationSpinner.Adapter = adapter;
                notificationSpinner.SetSelection(adapter.GetPosition(notification.ScheduleOffset));
                notificationSpinner.OnItemSelectedListener = new CustomOnSpinnerItemSelectListener(async pos =>
                {
                    await SaveNotificationOffset(notification, adapter.GetItem(pos), notificationSpinner);
                });
            }
            else if (eventType == NotificationEventEnum.PAYMENT_DUEDATE_WARNING && scheduleType == NotificationScheduleEnum.BEFORE && notification.ScheduleOffset == 0)
            {
                // With offset 0 the translation key ends in ".0", so the text is a whole phrase
                // with no placeholder.
                notificationDescriptionText.Text = Locales.Translate($"NOTIFICATION_{notification.Event}.{notification.Schedule}.{notification.ScheduleOffset}");
                ViewVisibilityUtils.SetVisible(notificationSpinner, false);
            }
            else
            {
                // The offset fills the translated template's first placeholder. For example, an
                // offset of 3 replaces {0} with 3.
                notificationDescriptionText.Text = string.Format(Locales.Translate($"NOTIFICATION_{notification.Event}.{notification.Schedule}"), notification.ScheduleOffset);
                ViewVisibilityUtils.SetVisible(notificationSpinner, false);
            }
        }

        /// <summary>
        /// The row is found again by FlagId rather than captured. Its pending count is raised for
        /// the length of the request, and the switch is disabled behind a progress bar until the
        /// reply is handled.
        /// </summary>
        private async Task SaveNotificationType(NotificationModel notification, NotificationReceiver receiver, NotificationType type, bool enabled, View view)
        {
            // The reply model is a new object without the local FlagId, so the id is kept here and
            // copied onto the reply at the success branch.
            var flagId = notification.FlagId;
            var rootView = GetViewFromNotification(notification.FlagId);
            mCustomSemaphore[rootView]++;

            view.Enabled = false;

            var progressBar = GetProgressBar(false);
            // The progress bar is added to the first child of the switch's parent, which this cast
            // requires to be a ViewGroup.
            ViewUtils.GetParentView(view).GetChildAt(0).Cast<ViewGroup>().AddView(progressBar);

            var response = await ApiNotificationActions.Save(notification.Id, receiver, type, enabled);
            // A missing key means BuildNotificationLayout cleared the map during the await. The
            // row is no longer current, so only the progress bar is cleaned up.
            if (!mCustomSemaphore.ContainsKey(rootView))
            {
                ViewUtils.DetachFromParent(progressBar);
                progressBar.Dispose();
                return;
            }
            // Lowered before UpdateItem so that a save that was the only one pending does not have
            // its own rebind skipped.
            mCustomSemaphore[rootView]--;

            if (response.ResponseRequest == true)
            {
                var updatedNotification = (NotificationModel) response.ResponsePost;
                updatedNotification.FlagId = flagId;
                UpdateItem(rootView, updatedNotification);
            }
            else
            {
                // Rebinding from the pre-save model puts the switch back to its stored state
                // before the error is shown.
                UpdateItem(rootView, notification);

                GarmeroSnackbar.Show(mBaseActivity, response);
            }

            view.Enabled = true;
            ViewUtils.DetachFromParent(progressBar);
            progressBar.Dispose();
        }

        /// <summary>
        /// Same flow as SaveNotificationType, but for the spinner. It returns at once when the
        /// chosen offset equals the stored one, and its progress bar is added directly to the
        /// spinner's parent.
        /// </summary>
        private async Task SaveNotificationOffset(NotificationModel notification, int offset, View view)
        {
            if (notification.ScheduleOffset == offset) return;

            var flagId = notification.FlagId;
            var rootView = GetViewFromNotification(notification.FlagId);
            mCustomSemaphore[rootView]++;

            view.Enabled = false;

            var progressBar = GetProgressBar(true);
            ViewUtils.GetParentView(view).AddView(progressBar);

            var response = await ApiNotificationActions.SaveOffset(notification.Id, offset);
            if (!mCustomSemaphore.ContainsKey(rootView))
            {
                ViewUtils.DetachFromParent(progressBar);
                progressBar.Dispose();
                return;
            }
            mCustomSemaphore[rootView]--;

            if (response.ResponseRequest == true)
            {
                var updatedNotification = (NotificationModel) response.ResponsePost;
                updatedNotification.FlagId = flagId;
                UpdateItem(rootView, updatedNotification);
            }
            else
            {
                UpdateItem(rootView, notification);

                GarmeroSnackbar.Show(mBaseActivity, response);
            }

            view.Enabled = true;
            ViewUtils.DetachFromParent(progressBar);
            progressBar.Dispose();
        }

        /// <summary>
        /// When offset is true the bar is 22dp wide, for the spinner row. Otherwise it wraps its
        /// content. In both cases it fills the parent's height and is tinted with the same 54%
        /// black on either path of the version check.
        /// </summary>
        private ProgressBar GetProgressBar(bool offset)
        {
            var progressBar = new ProgressBar(mBaseActivity)
            {
                LayoutParameters = new LinearLayout.LayoutParams(offset ? PixelConvert.DpToPx(22) : ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent)
            };

            progressBar.SetPadding(2, 2, 2, 2);
            if (AndroidVersionUtils.IsAtLeast(BuildVersionCodes.Lollipop))
            {
                progressBar.IndeterminateTintList = ColorStateList.ValueOf(ColorUtils.BLACK_54);
            }
            else
            {
                progressBar.IndeterminateDrawable.SetColorFilter(ColorUtils.BLACK_54, PorterDuff.Mode.SrcIn);
            }

            return progressBar;
        }

        /// <summary>
        /// Searches the pending, overdue and received sections in that order and returns the first
        /// child with the id. It returns null if none matches, and the save methods would then pass
        /// that null to the dictionary indexer.
        /// </summary>
        private View GetViewFromNotification(int viewId)
        {
            View view = null;

            view = ViewUtils.GetChildById(mPendingNotificationsView.GetContentView(), viewId);
            if (view != null) return view;
            view = ViewUtils.GetChildById(mOverdueNotificationsView.GetContentView(), viewId);
            if (view != null) return view;
            view = ViewUtils.GetChildById(mReceivedNotificationsView.GetContentView(), viewId);

            return view;
        }
    }
}
