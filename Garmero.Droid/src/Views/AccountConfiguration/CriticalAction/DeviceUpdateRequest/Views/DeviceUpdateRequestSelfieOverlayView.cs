/*
 * Camera overlay for the selfie screen, with two modes: capture and preview. The host assigns
 * OnCaptureClick, OnCaptureConfirmClick and OnCancelClick. A tap on capture calls OnCaptureClick,
 * hides the capture button and shows a spinner. The host then calls SetCapture with the photo,
 * which switches to preview mode. Cancelling the preview, or calling CancelPreview, goes back to
 * capture mode. Each switch fades the button layouts and the mask over 250 ms, changes the header
 * colours and cross-fades the title text.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Views
{
    public class DeviceUpdateRequestSelfieOverlayView : FrameLayout
    {
        /// <summary>
        /// Milliseconds. Used for every fade and also as the pause between fading the title out and
        /// fading it back in.
        /// </summary>
        private const int ANIMATION_DURATION = 250;
        private TextView mTitleText;
        private TextView mCancelText;
        private GarmeroFrameLayout mTakePreviewButton;
        private RelativeLayout mTakePreviewLayout;
        private CrossButton mConfirmPreviewButton;
        private LinearLayout mConfirmPreviewLayout;
        private CrossButton mCancelPreviewButton;
        private RelativeLayout mBottomLayout;
        private RelativeLayout mTopLayout;
        private ProgressBar mProgressBar;
        private CustomImageView mFullScreenMaskImageView;

        /// <summary>
        /// The host must assign these callbacks before the user can tap, because the click handlers
        /// invoke them without a null check.
        /// </summary>
        public Action OnCaptureClick;
        public Action OnCaptureConfirmClick;
        public Action OnCancelClick;
        /// <summary>
        /// Written only by SetPreviewMode. The title task reads it again after its delay.
        /// </summary>
        public bool IsPreviewMode;
        private CustomImageView mCaptureImageView;

        public DeviceUpdateRequestSelfieOverlayView(Context context) : base(context)
        {
            Init();
        }

        private void Init()
        {
            // Inflates the layout into this view. The lookups below depend on those ids being in
            // it.
            Inflate(Context, Resource.Layout.view_device_update_request_selfie_overlay, this);
            mCaptureImageView = FindViewById<CustomImageView>(Resource.Id.iv_capture);
            mTitleText = FindViewById<TextView>(Resource.Id.tv_authorization_header_text);
            mCancelText = FindViewById<TextView>(Resource.Id.tv_cancel);
            mTakePreviewButton = FindViewById<GarmeroFrameLayout>(Resource.Id.fl_take_preview);
            mTakePreviewLayout = FindViewById<RelativeLayout>(Resource.Id.rl_take_preview);
            mCancelPreviewButton = FindViewById<CrossButton>(Resource.Id.btn_cancel_preview);
            mConfirmPreviewButton = FindViewById<CrossButton>(Resource.Id.btn_confirm_preview);
            mConfirmPreviewLayout = FindViewById<LinearLayout>(Resource.Id.ll_confirm_preview);
            mProgressBar = FindViewById<ProgressBar>(Resource.Id.pb_progress);
            mFullScreenMaskImageView = FindViewById<CustomImageView>(Resource.Id.iv_overlay_full_screen_image);
            mTopLayout = FindViewById<RelativeLayout>(Resource.Id.rl_header);
            mBottomLayout = FindViewById<RelativeLayout>(Resource.Id.rl_bottom);

            mConfirmPreviewButton.SetOnClickListener(() => OnCaptureConfirmClick());
            // Leaving the preview stays inside the view; no host callback runs.
            mCancelPreviewButton.SetOnClickListener(() => SetPreviewMode(false));
            mCancelText.SetOnClickListener(() => OnCancelClick());

            // After the host is called, the capture button is disabled and hidden so it can't be
            // tapped again while the photo is taken. The spinner stays until SetCapture or
            // CancelPreview changes the mode.
            mTakePreviewButton.SetOnClickListener(() =>
            {
                OnCaptureClick();
                mTakePreviewButton.Enabled = false;
                mTakePreviewButton.SetVisible(false);
                mCancelText.SetVisible(false);
                mProgressBar.SetVisible(true);
            });
        }

        /// <summary>
        /// Shows the captured bitmap, then switches to preview mode.
        /// </summary>
        public void SetCapture(Bitmap bitmap)
        {
            mCaptureImageView.SetImageBitmap(bitmap);
            mCaptureImageView.SetVisible(true);
            SetPreviewMode(true);
        }

        public void CancelPreview()
        {
            SetPreviewMode(false);
        }

        private void SetPreviewMode(bool previewMode)
        {
            // The flag is set first, because AnimateViewsVisibility and the title task both read
            // it.
            IsPreviewMode = previewMode;
            AnimateViewsVisibility();

            mTopLayout.SetBackgroundColor(IsPreviewMode ? ColorUtils.PRIMARY : Color.Transparent);
            mBottomLayout.SetBackgroundColor(IsPreviewMode ? ColorUtils.PRIMARY : Color.Transparent);

            // On return to capture mode, this restores what the capture tap hid: the button is
            // enabled and visible again, and the spinner and the old photo are hidden.
            if (!IsPreviewMode)
            {
                mTakePreviewButton.Enabled = true;
                mTakePreviewButton.SetVisible(true);
                mProgressBar.SetVisible(false);
                mCaptureImageView.SetVisible(false);
            }

            // Fades the title out, waits one duration, sets the text, then fades it in. The text
            // is picked from IsPreviewMode after the delay. So if the mode is switched twice
            // within 250 ms, both tasks write the latest mode's text.
            GarmeroMainThread.InvokeOnMainThread(async () =>
            {
                ViewAnimator.Create(mTitleText)
                    .WithDuration(ANIMATION_DURATION)
                    .AnimateAlpha(0f);

                await Task.Delay(ANIMATION_DURATION);

                if (IsPreviewMode)
                {
                    mTitleText.Text = $"A selfie ficou boa?";
                }
                else
                {
                    mTitleText.Text = "Centralize o seu rosto para ficar\ndentro da moldura";
                }

                ViewAnimator.Create(mTitleText)
                    .WithDuration(ANIMATION_DURATION)
                    .AnimateAlpha(1f);
            });
        }

        /// <summary>
        /// In preview mode, the capture layout and cancel text fade out and are hidden when the
        /// fade ends, while the confirm layout fades in and the full-screen mask fades to
        /// transparent. Capture mode runs the same fades in reverse.
        /// </summary>
        private void AnimateViewsVisibility()
        {
            if (IsPreviewMode)
            {
                ViewAnimator.Create(mTakePreviewLayout)
                    .WithDuration(ANIMATION_DURATION)
                    .WithEndAction(() => mTakePreviewLayout.SetVisible(false))
                    .AnimateAlpha(1f, 0f);

                ViewAnimator.Create(mCancelText)
                    .WithDuration(ANIMATION_DURATION)
                    .WithEndAction(() => mCancelText.SetVisible(false))
                    .AnimateAlpha(1f, 0f);

                ViewAnimator.Create(mConfirmPreviewLayout)
                    .WithDuration(ANIMATION_DURATION)
                    .WithEndAction(() => mConfirmPreviewLayout.SetVisible(true))
                    .AnimateAlpha(0f, 1f);

                ViewAnimator.Create(mFullScreenMaskImageView)
                    .WithDuration(ANIMATION_DURATION)
                    .AnimateAlpha(0f);
            }
            else
            {
                ViewAnimator.Create(mTakePreviewLayout)
                    .WithDuration(ANIMATION_DURATION)
                    .WithEndAction(() => mTakePreviewLayout.SetVisible(true))
                    .AnimateAlpha(0f, 1f);

                ViewAnimator.Create(mCancelText)
                    .WithDuration(ANIMATION_DURATION)
                    .WithEndAction(() => mCancelText.SetVisible(true))
                    .AnimateAlpha(0f, 1f);

                ViewAnimator.Create(mConfirmPreviewLayout)
                    .WithDuration(ANIMATION_DURATION)
                    .WithEndAction(() => mConfirmPreviewLayout.SetVisible(false))
                    .AnimateAlpha(1f, 0f);

                ViewAnimator.Create(mFullScreenMaskImageView)
                    .WithDuration(ANIMATION_DURATION)
                    .AnimateAlpha(1f);
            }
        }
    }
}
