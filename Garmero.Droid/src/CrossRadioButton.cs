/*
 * A card-style radio option with an optional image, title and subtitle, a radio icon and a
 * background that fades in when selected. Initialize inflates the layout, reads the XML attributes
 * into the views and draws a rounded white outline. SetSelected changes the colors and icon,
 * animates the background and raises OnRadioSelected when the button becomes checked. This class
 * doesn't clear other buttons itself; that is left to whoever handles the callback.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Utils.Views.LayoutParams;
using System;

namespace Garmero.Droid
{
    public class CrossRadioButton : FrameLayout
    {
        #region Fields

        private CustomImageView mImageView;
        private ImageView mRadioImageView;

        /// <summary>
        /// Kept as a field so SetTypedArray can read it after the views are found.
        /// </summary>
        private TypedArray mTypedArray;

        private TextView mTitleText;
        private TextView mSubtitleText;

        private LinearLayout mLeftLayout;

        private FrameLayout mBackgroundLayout;

        /// <summary>
        /// Invoked on every change to checked, so it is set before SetSelected(true) is called.
        /// </summary>
        public Action OnRadioSelected;

        #endregion

        #region Ctor

        /// <summary>
        /// Used when the runtime wraps an existing Java object. Initialize doesn't run here, so the
        /// view fields stay null.
        /// </summary>
        public CrossRadioButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        { }

        public CrossRadioButton(Context context, IAttributeSet attrs) : base(context, attrs)
            => Initialize(attrs);

        #endregion

        #region Methods

        /// <summary>
        /// The current state. SetSelected compares against it to skip repeated calls.
        /// </summary>
        public bool Checked;

        private void Initialize(IAttributeSet attrs)
        {
            Inflate(Context, Resource.Layout.layout_cross_radio_button, this);

            mTypedArray = Context.ObtainStyledAttributes(attrs, Resource.Styleable.CrossRadioButton, 0, 0);

            mImageView = FindViewById<CustomImageView>(Resource.Id.imageView);
            mTitleText = FindViewById<TextView>(Resource.Id.titleText);
            mSubtitleText = FindViewById<TextView>(Resource.Id.subtitleText);
            mLeftLayout = FindViewById<LinearLayout>(Resource.Id.leftLayout);
            mRadioImageView = FindViewById<ImageView>(Resource.Id.radioImageView);
            mBackgroundLayout = FindViewById<FrameLayout>(Resource.Id.backgroundLayout);

            // Posted so Height is read after layout, matching the background to the button's
            // measured height.
            mBackgroundLayout.Post(() =>
            {
                mBackgroundLayout.SetHeightInPx(Height);
            });

            // Runs after all FindViewById calls, because the setters it calls write to those
            // views.
            SetTypedArray();

            this.SetRadius(16);
            this.SetStroke(1, Color.White);
        }

        public void SetSelected(bool @checked)
        {
            // A repeated value returns early, so the callback and fade happen only on a real
            // change.
            if (Checked == @checked)
                return;

            Checked = @checked;

            if (@checked)
            {
                mRadioImageView.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_radio_button_selected, ColorUtils.PRIMARY));
                mImageView.SetTintColor(ColorUtils.PRIMARY);
                mTitleText.SetTextColor(ColorUtils.PRIMARY);
                mSubtitleText.SetTextColor(ColorUtils.PRIMARY);
                // The callback fires before the fade-in starts.
                OnRadioSelected.Invoke();
                ViewAnimator.Create(mBackgroundLayout).AnimateAlpha(1f);
            }
            else
            {
                mRadioImageView.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_radio_button_empty, ColorUtils.WHITE));
                mImageView.SetTintColor(ColorUtils.WHITE);
                mTitleText.SetTextColor(ColorUtils.WHITE);
                mSubtitleText.SetTextColor(ColorUtils.WHITE);
                ViewAnimator.Create(mBackgroundLayout).AnimateAlpha(0f);
            }
        }

        private void SetTypedArray()
        {
            if (mTypedArray.IsNull())
                return;

            var imageResId = TypedArrayUtils.GetResourceId(mTypedArray, Resource.Styleable.CrossRadioButton_image);

            if (imageResId.HasValue)
                SetImage(imageResId.Value);

            var title = TypedArrayUtils.GetString(mTypedArray, Resource.Styleable.CrossRadioButton_title, string.Empty);
            SetTitle(title);

            var subtitle = TypedArrayUtils.GetString(mTypedArray, Resource.Styleable.CrossRadioButton_subtitle, string.Empty);
            SetSubtitle(subtitle);

            // Assigned directly rather than through SetSelected, so no color changes and no
            // callback fires. A later SetSelected with this same value then returns early.
            Checked = mTypedArray.GetBoolean(Resource.Styleable.CrossRadioButton_is_checked, false);
        }

        public void SetSubtitle(string subtitle)
        {
            // A null or empty subtitle leaves the subtitle view and the padding untouched.
            if (subtitle.IsNullOrEmpty())
                return;

            mSubtitleText.Text = subtitle;
            mSubtitleText.SetVisible(true);
            // Adds 8 dp above and below the text column once a subtitle line is shown.
            mLeftLayout.SetPaddingTopInDp(8);
            mLeftLayout.SetPaddingBottomInDp(8);
        }

        public void SetTitle(string title)
            => mTitleText.Text = title;

        private void SetImage(int resId)
        {
            mImageView.SetImageResource(resId);
            mImageView.SetVisible(true);
            // Adds 16 dp on the left of the text column beside the shown image.
            mLeftLayout.SetPaddingLeftInDp(16);
        }

        #endregion
    }
}
