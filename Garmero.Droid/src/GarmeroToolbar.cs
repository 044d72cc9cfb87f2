/*
 * A toolbar container that inflates its own layout and then routes other child views into an inner
 * frame. Inflation adds the app_bar_root view, and at that point AddView captures the inner
 * content frame, the no-network text, the logo and the toolbar. Children added later go into that
 * frame, and the setters toggle the visibility of the captured views.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class GarmeroToolbar : FrameLayout
    {
        private FrameLayout mContentView;
        private TextView mNoNetworkText;
        private CustomImageView mGarmeroLogoImageView;
        private AndroidX.AppCompat.Widget.Toolbar mToolbar;

        public GarmeroToolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Inflate(context, Resource.Layout.toolbar, this);
        }

        public override void AddView(View child, ViewGroup.LayoutParams @params)
        {
            // The setters rely on these fields, which exist once the constructor's Inflate has
            // added app_bar_root.
            if (child.Id == Resource.Id.app_bar_root)
            {
                mContentView = child.FindViewById<FrameLayout>(Resource.Id.root_frame_layout);
                mNoNetworkText = child.FindViewById<TextView>(Resource.Id.noNetworkTextView);
                mGarmeroLogoImageView = child.FindViewById<CustomImageView>(Resource.Id.garmeroLogoImageView);
                mToolbar = child.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.garmeroToolbar);
            }

            // Before app_bar_root arrives, mContentView is null and children fall through to the
            // FrameLayout itself.
            if (child.Id != Resource.Id.app_bar_root && mContentView != null)
            {
                mContentView.AddView(child, @params);
                return;
            }

            base.AddView(child, @params);
        }

        public void SetConnectionMessage(bool visible)
        {
            mNoNetworkText.SetVisible(visible);
        }

        public void SetVisible(bool visible)
        {
            mToolbar.SetVisible(visible);
            mGarmeroLogoImageView.SetVisible(visible);
        }

        public void SetGarmeroLogoVisible(bool visible)
        {
            mGarmeroLogoImageView.SetVisible(visible);
        }
    }
}
