/*
 * Draws the overlay buttons for the selfie camera screen and switches it between capture mode and
 * preview mode. Tapping the preview button calls OnPreviewRequested and shows a spinner until the
 * host calls SetPreviewMode(true). Cancel and confirm hand control back through their callbacks,
 * and cancel or the back button return the screen to capture mode. A shared touch listener tints
 * the cancel and confirm icons while they are pressed and drops the highlight once the finger
 * slides off.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Garmero.Droid.Managers.Medias;
using Garmero.Droid.Utils.Views;
using System;

namespace Garmero.Droid
{
    internal class DocumentSelfiePreviewBackground : FrameLayout, View.IOnClickListener, View.IOnTouchListener
    {
        private ImageButton mPreviewButton;
        private ImageButton mCancelPreviewButton;
        private ImageButton mConfirmPreviewButton;
        private ImageView mBackgroundImage;
        private LinearLayout mTopLayout;
        private ProgressBar mProgressBar;

        /// <summary>
        /// Set when a press slides off the button, so the release does not reset the icon a second
        /// time.
        /// </summary>
        private bool mTouchCancelled;
        /// <summary>
        /// Bounds of the pressed button, refilled by GetHitRect while the finger moves.
        /// </summary>
        private Rect mRect;
        private GarmeroPictureCamera mGarmeroCamera;

        public Action OnPreviewRequested { get; set; }
        public Action OnCancelPreviewRequested { get; set; }
        public Action OnConfirmPreviewRequested { get; set; }

        /// <summary>
        /// True while the preview is shown; it decides whether a back press is consumed.
        /// </summary>
        private bool mPreviewMode;

        public DocumentSelfiePreviewBackground(Context context, GarmeroPictureCamera garmeroCamera) : base(context)
        {
            Inflate(context, Resource.Layout.document_face_preview_background, this);

            mGarmeroCamera = garmeroCamera;

            mPreviewButton = FindViewById<ImageButton>(Resource.Id.preview_button);
            mCancelPreviewButton = FindViewById<ImageButton>(Resource.Id.cancel_preview_button);
            mConfirmPreviewButton = FindViewById<ImageButton>(Resource.Id.confirm_preview_button);
            mBackgroundImage = FindViewById<ImageView>(Resource.Id.background_image);
            mTopLayout = FindViewById<LinearLayout>(Resource.Id.top_layout);
            mProgressBar = FindViewById<ProgressBar>(Resource.Id.progress_bar);

            mPreviewButton.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.selfie, ColorUtils.BLACK_87));

            // Only cancel and confirm get press feedback; the preview button handles clicks only.
            mCancelPreviewButton.SetOnTouchListener(this);
            mConfirmPreviewButton.SetOnTouchListener(this);

            mConfirmPreviewButton.SetOnClickListener(this);
            mCancelPreviewButton.SetOnClickListener(this);
            mPreviewButton.SetOnClickListener(this);
        }

        public void OnClick(View v)
        {
            // Records which branch was entered so an exception report shows how far the click got;
            // 0 means no branch had started.
            var step = 0;

            try
            {
                if (v == mPreviewButton)
                {
                    step = 1;
                    // The callback runs before the spinner appears; if it throws, the button stays
                    // clickable.
                    OnPreviewRequested();
                    SetLoadingMode();
                }
                else if (v == mCancelPreviewButton)
                {
                    step = 2;
                    Core.Managers.MobileAlertManager.TrackAction(nameof(DocumentCameraActivity) + ".OnClick", "CancelPreview");
                    OnCancelPreviewRequested();
                    SetPreviewMode(false);
                }
                else if (v == mConfirmPreviewButton)
                {
                    Core.Managers.MobileAlertManager.TrackAction(nameof(DocumentCameraActivity) + ".OnClick", "ConfirmPicture");
                    OnConfirmPreviewRequested();
                }
            }
            catch (Exception e)
            {
                Core.Managers.MobileAlertManager.Alert(e, $"{nameof(DocumentCameraActivity)}.{nameof(OnClick)}({step})",
                    Core.Managers.MobileAlertManager.ValidateParameters(v, mGarmeroCamera));
            }
        }

        public void SetPreviewMode(bool previewMode)
        {
            // Each mode switch also hides the spinner and restores the preview icon and
            // clickability that SetLoadingMode removed.
            mPreviewMode = previewMode;

            mPreviewButton.SetVisible(!previewMode);

            mConfirmPreviewButton.SetParentVisible(previewMode);
            mTopLayout.SetVisible(previewMode);

            mBackgroundImage.SetVisible(!previewMode);

            mProgressBar.SetVisible(false);

            mPreviewButton.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.selfie, ColorUtils.BLACK_87));
            mPreviewButton.Clickable = true;
        }

        private void SetLoadingMode()
        {
            // Blocks further preview taps until SetPreviewMode is called.
            mProgressBar.SetVisible(true);

            mPreviewButton.SetImageDrawable(null);
            mPreviewButton.Clickable = false;
        }

        /// <summary>
        /// Returns true when the back press left preview mode, false to let the host handle it.
        /// </summary>
        public bool OnBackPressed()
        {
            if (mPreviewMode)
            {
                OnCancelPreviewRequested();
                SetPreviewMode(false);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false so the click listener still receives the tap after this visual feedback.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            var button = (ImageButton)v;

            if (e.Action == MotionEventActions.Down)
            {
                mTouchCancelled = false;

                button.SetPressedState();

                mRect = new Rect(v.Left, v.Top, v.Right, v.Bottom);

                if (v == mCancelPreviewButton)
                {
                    mCancelPreviewButton.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.close, ColorUtils.PRIMARY));
                }
                else if (v == mConfirmPreviewButton)
                {
                    mConfirmPreviewButton.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ab_done, ColorUtils.PRIMARY));
                }
            }
            else if (e.Action == MotionEventActions.Up)
            {
                if (!mTouchCancelled)
                {
                    button.SetNormalState();

                    if (v == mCancelPreviewButton)
                    {
                        mCancelPreviewButton.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.close, ColorUtils.WHITE));
                    }
                    else if (v == mConfirmPreviewButton)
                    {
                        mConfirmPreviewButton.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ab_done, ColorUtils.WHITE));
                    }
                }
            }
            else
            {
                // The touch point is moved into parent coordinates by adding the button's position
                // to the event's local offset. For a button at x=100 and a touch at local x=-5,
                // the point 95 falls outside the rectangle and cancels the highlight.
                button.GetHitRect(mRect);

                if (!mRect.Contains((int)Math.Round(button.GetX() + e.GetX()), (int)Math.Round(button.GetY() + e.GetY())))
                {
                    mTouchCancelled = true;

                    button.SetNormalState();

                    if (v == mCancelPreviewButton)
                    {
                        mCancelPreviewButton.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.close, ColorUtils.WHITE));
                    }
                    else if (v == mConfirmPreviewButton)
                    {
                        mConfirmPreviewButton.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ab_done, ColorUtils.WHITE));
                    }
                }
            }

            return false;
        }
    }
}
