/*
 * A vertical, horizontally centered layout that stacks an image, a title and a body text for one
 * step page. Title and body setters write to their views at once, but SetImage only stores the id.
 * The image, the child views and all sizing are applied in OnAttachedToWindow. An image set after
 * attaching is therefore not shown until the view is attached again.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Views.LayoutParams;
using Garmero.Droid.Utils.Views.LayoutParams;

namespace Garmero.Droid.Views.Pix.Common.Carrousel.Views
{
    public class BasePixCarrouselStepView : LinearLayout
    {
        private readonly CustomImageView mCustomImageView;
        private readonly TextView mTitleText;
        private readonly CustomTextView mBodyText;

        /// <summary>
        /// Set by SetImage and read only in OnAttachedToWindow, where it is both drawn and used to
        /// pick per-image layout tweaks; stays 0 until SetImage is called.
        /// </summary>
        private int mImageResId;

        /// <summary>
        /// The three children are only created here; they are added to the layout on attach.
        /// </summary>
        public BasePixCarrouselStepView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            mCustomImageView = new CustomImageView(Context);
            mTitleText = new TextView(Context);
            mBodyText = new CustomTextView(Context);
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();

            SetGravity(GravityFlags.CenterHorizontal);
            Orientation = Orientation.Vertical;

            // OnAttachedToWindow can run again after a detach; checking the image view's parent
            // keeps the children from being added a second time. Add order gives image, then
            // title, then body, from top to bottom.
            if (mCustomImageView.Parent == null)
            {
                AddView(mCustomImageView);
                AddView(mTitleText);
                AddView(mBodyText);
            }

            // Defaults are applied on every attach, before the per-image overrides below, so an
            // override always wins over the 160x160 dp default.
            mCustomImageView.SetLayoutParamsInDp(160, 160);
            mCustomImageView.SetMarginTopInDp(18);

            mTitleText.SetLayoutParams(LayoutParamsType.MATCH_PARENT, LayoutParamsType.WRAP_CONTENT);
            mTitleText.SetMarginTopInDp(34);
            ViewGravityUtils.SetGravity(mTitleText, GravityFlags.Center);
            mTitleText.SetStyle(Resource.Style.TextView_SubHeader_3);

            mBodyText.SetLayoutParams(LayoutParamsType.MATCH_PARENT, LayoutParamsType.WRAP_CONTENT);
            mBodyText.SetMarginTopInDp(8);
            ViewGravityUtils.SetGravity(mBodyText, GravityFlags.Center);
            mBodyText.SetStyle(Resource.Style.TextView_Body_2);

            // The first intro image becomes full width, 128 dp tall and center-cropped, with a 48
            // dp top margin. The fourth and third images only get a 14 dp and 10 dp left margin.
            // Any other id keeps the defaults.
            if (mImageResId == Resource.Drawable.img_pix_intro_main_1_3x)
            {
                mCustomImageView.SetLayoutParamsInDp(LayoutParamsType.MATCH_PARENT, 128);
                mCustomImageView.SetScaleType(ImageView.ScaleType.CenterCrop);
                mCustomImageView.SetPaddingRightInDp(16);
                mCustomImageView.SetMarginTopInDp(48);
            }
            else if (mImageResId == Resource.Drawable.img_pix_intro_main_4_3x)
            {
                mCustomImageView.SetMarginLeftInDp(14);
            }
            else if (mImageResId == Resource.Drawable.img_pix_intro_main_3_3x)
            {
                mCustomImageView.SetMarginLeftInDp(10);
            }

            mCustomImageView.SetImageResource(mImageResId);
        }

        /// <summary>
        /// Only stored; nothing changes on screen until the next OnAttachedToWindow.
        /// </summary>
        public void SetImage(int imageResId)
        {
            mImageResId = imageResId;
        }

        public void SetTitle(int titleResId)
        {
            mTitleText.SetText(titleResId);
        }

        public void SetBody(int bodyResId)
        {
            mBodyText.SetText(bodyResId);
        }

        public void SetBody(string text)
        {
            mBodyText.Text = text;
        }
    }
}
