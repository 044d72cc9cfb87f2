/*
 * Builds a vertical banner in code (image, body text, button) with no layout file. Screens fill it
 * through the setters, and the button runs whichever action was given last.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Components.Banners
{
    /// <summary>
    /// Notice banner: an icon, a body text and one action button. Screens (or subclasses) decide
    /// what the banner says and what the button does.
    /// </summary>
    public class NotificationBannerView : LinearLayout
    {
        private readonly ImageView mImageView;
        private readonly TextView mBodyText;
        private readonly Button mButton;
        private Action mButtonAction;

        /// <summary>
        /// Lets the banner be created from code without attributes.
        /// </summary>
        public NotificationBannerView(Context context) : this(context, null)
        {
        }

        public NotificationBannerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;

            mImageView = new ImageView(context);
            AddView(mImageView);

            mBodyText = new TextView(context);
            AddView(mBodyText);

            // The fixed id lets screens find the button by Resource.Id.action_button.
            mButton = new Button(context) { Id = Resource.Id.action_button };
            // The action is read when the click happens, so SetupButton can swap it without
            // rewiring; before any SetupButton, a click does nothing.
            ViewUtils.SetOnClickListener(mButton, () => mButtonAction?.Invoke());
            AddView(mButton);
        }

        public void SetImageResourceId(int resId)
        {
            mImageView.SetImageResource(resId);
        }

        public void SetBody(string body)
        {
            mBodyText.Text = body;
        }

        public void SetupButton(int textResId, Action action)
        {
            // The string resource is resolved once, here, and then treated like any other text.
            SetupButton(Context.GetString(textResId), action);
        }

        public void SetupButton(string text, Action action)
        {
            mButton.Text = text;
            mButtonAction = action;
        }
    }
}
