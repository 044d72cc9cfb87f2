using Android.App;
using Android.Widget;

namespace Garmero.Droid
{
    /// <summary>
    /// Base of the panels the dashboard's toolbar notification opens in a PopupWindow. The
    /// subclass's layout is inflated into this view when it is built, so its constructor can look
    /// up its children.
    /// </summary>
    public abstract class BaseDashboardNotification : FrameLayout
    {
        protected readonly Activity mActivity;
        protected readonly PopupWindow mPopup;

        protected abstract int LayoutResource { get; }

        public bool IsOpened => mPopup != null && mPopup.IsOpened;

        protected BaseDashboardNotification(Activity activity, PopupWindow popup) : base(activity)
        {
            mActivity = activity;
            mPopup = popup;

            Inflate(activity, LayoutResource, this);
        }

        /// <summary>
        /// Called each time the panel is shown.
        /// </summary>
        public virtual void OnOpen()
        {
        }
    }
}
