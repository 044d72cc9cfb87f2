using Android.App;
using Android.Views;
using Garmero.Core;

namespace Garmero.Droid
{
    /// <summary>
    /// Toolbar notification button of the home screens. Its title shows how many notifications the
    /// user has not seen; tapping it opens (or closes) the activation-steps panel under the
    /// toolbar, built from the data given to Set.
    /// </summary>
    public class ToolbarNotificationBuilder
    {
        private const int NOTIFICATION_MENU_ID = 7301;

        private readonly Activity mActivity;
        private IMenuItem mNotificationItem;
        private PopupWindow mPopup;

        private RegisterStatusModel mRegisterStatus;
        private int mNotificationsNotDisplayedCount;
        private bool mShouldRequestAccountActivation;

        /// <summary>
        /// Minimum width of the panel in pixels; 0 leaves it to the layout.
        /// </summary>
        public int MinWidth { get; set; }

        /// <summary>
        /// Right margin of the panel in pixels.
        /// </summary>
        public int MarginRight { get; set; }

        public bool IsOpened => mPopup != null && mPopup.IsOpened;

        public ToolbarNotificationBuilder(Activity activity)
        {
            mActivity = activity;
        }

        public void BuildMenuItem(IMenu menu)
        {
            mNotificationItem = menu.Add(0, NOTIFICATION_MENU_ID, 0, GetTitle());
            mNotificationItem.SetIcon(DrawableUtils.GetDrawableCompat(Resource.Drawable.ic_notification_alert_24_px, ColorUtils.WHITE));
            mNotificationItem.SetShowAsAction(ShowAsAction.Always);
        }

        public void Set(RegisterStatusModel registerStatus, int notificationsNotDisplayedCount, bool shouldRequestAccountActivation)
        {
            mRegisterStatus = registerStatus;
            mNotificationsNotDisplayedCount = notificationsNotDisplayedCount;
            mShouldRequestAccountActivation = shouldRequestAccountActivation;

            mNotificationItem?.SetTitle(GetTitle());
        }

        public void OnMenuItemSelected(IMenuItem item)
        {
            if (item.ItemId != NOTIFICATION_MENU_ID)
            {
                return;
            }

            if (IsOpened)
            {
                Close();
            }
            else
            {
                Open();
            }
        }

        public void Close()
        {
            mPopup?.Dismiss();
        }

        /// <summary>
        /// Does nothing until Set has given the account's register status.
        /// </summary>
        private void Open()
        {
            if (mRegisterStatus == null)
            {
                return;
            }

            mPopup = new PopupWindow(mActivity, GravityFlags.Top | GravityFlags.Right, MarginRight, 0);

            var timelineView = new OnboardingTimelineView(mActivity, mPopup);
            timelineView.RetrieveData(mRegisterStatus, mShouldRequestAccountActivation);

            if (MinWidth > 0)
            {
                timelineView.SetMinimumWidth(MinWidth);
            }

            mPopup.SetView(timelineView);
            mPopup.Show();

            timelineView.OnOpen();
        }

        private string GetTitle()
        {
            var title = AndroidString.Get(Resource.String.dashboard_notifications);

            return mNotificationsNotDisplayedCount > 0 ? $"{title} ({mNotificationsNotDisplayedCount})" : title;
        }
    }
}
