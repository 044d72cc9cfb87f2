using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace Garmero.Droid.Components.CustomViews
{
    /// <summary>
    /// Status badge: a short status text in the status colour. The text may be a string-resource
    /// key (it is translated) or a text already translated. With a status adapter, UpdateStatus
    /// reads the current status from it.
    /// </summary>
    public class StatusView : LinearLayout
    {
        private readonly TextView mStatusText;
        private Func<(string text, Color color)> mReadStatus;

        public StatusView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            mStatusText = new TextView(context);
            AddView(mStatusText);
        }

        public void SetStatus(string status, Color color)
        {
            mStatusText.Text = Locales.Translate(status);
            mStatusText.SetTextColor(color);
        }

        /// <summary>
        /// colorKey names the colour in the app's design values, e.g. "payment.RECEIVED".
        /// </summary>
        public void SetStatus(string status, string colorKey)
        {
            SetStatus(status, ColorUtils.GetColorFromData(colorKey));
        }

        public void SetStatusAdapter<T>(BaseDomainStatusAdapter<T> statusAdapter) where T : Enum
        {
            mReadStatus = () => (statusAdapter.Translate(), statusAdapter.GetColor());
        }

        public void UpdateStatus()
        {
            if (mReadStatus == null)
            {
                return;
            }

            var (text, color) = mReadStatus();

            mStatusText.Text = text;
            mStatusText.SetTextColor(color);
        }
    }
}
