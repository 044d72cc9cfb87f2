/*
 * Builds the camera overlay for still-document capture. It has a focus frame sized to the
 * document's height-to-width ratio and a shutter button that gives way to cancel and confirm
 * controls in preview mode. It also has a loading state and RG front and back hint panels that
 * fade out on a timer or when tapped. The caller's click listener goes through the
 * SetOnClickListener override to the inner buttons. The view itself handles hint-panel clicks and
 * recolors cancel and confirm while they are pressed. Both hint panels schedule their timed steps
 * on one shared Handler.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Garmero.Core.Managers;
using Garmero.Droid.Utils.Phone;
using Garmero.Droid.Utils.Views;
using System;

namespace Garmero.Droid
{
    class DocumentPreviewBackground : FrameLayout, View.IOnTouchListener, View.IOnClickListener
    {
        /// <summary>
        /// Height-to-width ratios for the frame: CNH for RG_CNH documents, A4 for every other type.
        /// </summary>
        private const double CNH_PROPORTION = 1.488;
        private const double A4_PROPORTION = 1.414;

        private readonly FrameLayout mFocusView;
        private readonly FrameLayout mBorderView;
        private readonly ImageButton mPreviewButton;
        private readonly ImageButton mConfirmPreviewButton;
        private readonly ImageButton mCancelPreviewButton;
        private ProgressBar mProgressBar;
        private readonly Button mYesButton;
        private readonly Button mNoButton;
        private readonly LinearLayout mFrontRgLayout;
        private readonly LinearLayout mBackRgLayout;
        private readonly LinearLayout mDocLayout;
        /// <summary>
        /// Created with no looper argument, so the delayed hint steps run on the thread that built
        /// the view.
        /// </summary>
        private readonly Android.OS.Handler mHandler;
        private readonly TextView mHelpTextView;

        /// <summary>
        /// Bounds of the pressed button, allocated on Down and refilled on later moves to test
        /// whether the finger left it.
        /// </summary>
        private Rect mRect;
        /// <summary>
        /// Set once a touch drifts off the pressed button, so the following Up does not restore the
        /// icon a second time.
        /// </summary>
        private bool mTouchCancelled;
        public bool PreviewMode { get; set; }
        public bool RgBackTaked { get; set; }

        public DocumentPreviewBackground(Context context, DocumentType documentType) : base(context)
        {
            Inflate(context, Resource.Layout.DocumentPreviewBackground, this);

            mHandler = new Android.OS.Handler();

            mFocusView = FindViewById<FrameLayout>(Resource.Id.viewFinder);
            mBorderView = FindViewById<FrameLayout>(Resource.Id.borderView);
            mPreviewButton = FindViewById<ImageButton>(Resource.Id.previewButton);
            mCancelPreviewButton = FindViewById<ImageButton>(Resource.Id.cancelPreviewButton);
            mConfirmPreviewButton = FindViewById<ImageButton>(Resource.Id.confirmPreviewButton);
            mYesButton = FindViewById<Button>(Resource.Id.yesButton);
            mNoButton = FindViewById<Button>(Resource.Id.noButton);
            mProgressBar = FindViewById<ProgressBar>(Resource.Id.progressPreview);
            mFrontRgLayout = FindViewById<LinearLayout>(Resource.Id.frontRgContainer);
            mBackRgLayout = FindViewById<LinearLayout>(Resource.Id.backRgContainer);
            mDocLayout = FindViewById<LinearLayout>(Resource.Id.docContainer);
            mHelpTextView = FindViewById<TextView>(Resource.Id.helpTextView);

            mPreviewButton.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.icon_camera_filled, ColorUtils.BLACK_87));

            // Frame width is the screen width minus 80, and height is width times the ratio,
            // rounded up. A width of 1080 gives 1000 × 1.488 = 1488 for RG_CNH, or 1414 with A4.
            int width = ScreenUtils.GetScreenWidth() - 80;

            double proportion = A4_PROPORTION;
            if (documentType == DocumentType.RG_CNH)
                proportion = CNH_PROPORTION;

            int height = (int)Math.Ceiling(width * proportion);

            // The focus view is inset 4 dp in each dimension from the border view it sits inside.
            LayoutParametersUtils.SetLayoutParamsInPx(mFocusView, width - PixelConvert.DpToPx(4), height - PixelConvert.DpToPx(4));
            LayoutParametersUtils.SetLayoutParamsInPx(mBorderView, width, height);

            // The attention-colored stroke is the capture state; SetPreviewMode switches it to
            // white and back.
            mBorderView.SetStroke(3, ColorUtils.ATTENTION);
            mBorderView.SetRadius(5);

            // These touch listeners only change appearance. OnTouch returns false, so clicks still
            // reach the listener passed to SetOnClickListener.
            mCancelPreviewButton.SetOnTouchListener(this);
            mConfirmPreviewButton.SetOnTouchListener(this);

            mFrontRgLayout.SetOnClickListener(this);
            mBackRgLayout.SetOnClickListener(this);
        }

        /// <summary>
        /// Shows the spinner and blanks and disables the shutter. It stays so until SetPreviewMode
        /// resets all three.
        /// </summary>
        public void SetLoadingMode()
        {
            mProgressBar.SetVisible(true);
            mPreviewButton.SetImageDrawable(null);
            mPreviewButton.Clickable = false;
        }

        public void SetPreviewMode(bool previewMode)
        {
            try
            {
                PreviewMode = previewMode;

                // Preview mode shows the help text and cancel's parent, turns the border white and
                // hides the shutter; the else branch reverses each step.
                if (PreviewMode)
                {
                    mHelpTextView.SetVisible(true);
                    mBorderView.SetStroke(3, ColorUtils.WHITE);
                    mPreviewButton.SetVisible(false);
                    mCancelPreviewButton.SetParentVisible(true);
                }
                else
                {
                    mHelpTextView.SetVisible(false);
                    mBorderView.SetStroke(3, ColorUtils.ATTENTION);
                    mCancelPreviewButton.SetParentVisible(false);
                    mPreviewButton.SetVisible(true);
                }

                // In both modes the shutter icon, spinner and clickability are reset, clearing any
                // SetLoadingMode state.
                mPreviewButton.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.icon_camera_filled, ColorUtils.BLACK_87));
                mProgressBar.SetVisible(false);
                mPreviewButton.Clickable = true;
            }
            catch (Exception ex)
            {
                // A failure is reported to MobileAlertManager together with the views involved
                // instead of being rethrown.
                MobileAlertManager.Alert(ex, nameof(DocumentPreviewBackground) + ".SetPreviewMode", MobileAlertManager.ValidateParameters(mHelpTextView, mBorderView, mPreviewButton, mCancelPreviewButton));
            }
        }

        /// <summary>
        /// Shows the front hint opaque and starts a 1000 ms fade at 3000 ms. At 4000 ms, when the
        /// fade ends, it hides the hint and restores alpha 1 so the next show starts opaque.
        /// </summary>
        public void ShowRgInfoFront()
        {
            mFrontRgLayout.SetVisible(true);
            mHandler.RunAfter(() => mFrontRgLayout.SetAlpha(0f, 1000), 3000);
            mHandler.RunAfter(() =>
            {
                mFrontRgLayout.SetVisible(false);
                mFrontRgLayout.SetAlpha(1);
            }, 4000);
        }

        /// <summary>
        /// Same 3000 ms fade and 4000 ms hide as ShowRgInfoFront, applied to the back hint.
        /// </summary>
        public void ShowRgInfoBack()
        {
            mBackRgLayout.SetVisible(true);
            mHandler.RunAfter(() => mBackRgLayout.SetAlpha(0f, 1000), 3000);
            mHandler.RunAfter(() =>
            {
                mBackRgLayout.SetVisible(false);
                mBackRgLayout.SetAlpha(1);
            }, 4000);
        }

        /// <summary>
        /// The document info panel replaces the shutter until HideDocInfo swaps them back.
        /// </summary>
        public void ShowDocInfo()
        {
            mDocLayout.SetVisible(true);
            mPreviewButton.SetVisible(false);
        }

        public void HideDocInfo()
        {
            mDocLayout.SetVisible(false);
            mPreviewButton.SetVisible(true);
        }

        /// <summary>
        /// Not passed to the base class: the listener goes to the five inner buttons, and the hint
        /// panels keep this view as their own listener.
        /// </summary>
        public override void SetOnClickListener(IOnClickListener l)
        {
            mPreviewButton.SetOnClickListener(l);
            mCancelPreviewButton.SetOnClickListener(l);
            mConfirmPreviewButton.SetOnClickListener(l);
            mYesButton.SetOnClickListener(l);
            mNoButton.SetOnClickListener(l);
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            // The cast holds because only the cancel and confirm ImageButtons register this touch
            // listener.
            ImageButton eventButton = (ImageButton)v;

            if (e.Action == MotionEventActions.Down)
            {
                mTouchCancelled = false;
                eventButton.SetPressedState();

                // The Down event creates mRect; the move branch below relies on it already
                // existing.
                mRect = new Rect(v.Left, v.Top, v.Right, v.Bottom);

                if (v == mCancelPreviewButton)
                    mCancelPreviewButton.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.icon_cancel_filled, ColorUtils.PRIMARY));
                else if (v == mConfirmPreviewButton)
                    mConfirmPreviewButton.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.icon_yes_filled, ColorUtils.PRIMARY));
            }
            else if (e.Action == MotionEventActions.Up)
            {
                // If the press was already cancelled by a move, its normal state and white icon
                // were restored then.
                if (!mTouchCancelled)
                {
                    eventButton.SetNormalState();

                    if (v == mCancelPreviewButton)
                        mCancelPreviewButton.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.icon_cancel_filled, ColorUtils.WHITE));
                    else if (v == mConfirmPreviewButton)
                        mConfirmPreviewButton.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.icon_yes_filled, ColorUtils.WHITE));
                }
            }
            else
            {
                // Any other action refreshes the hit rect in parent coordinates. The touch point,
                // which is relative to the button, is moved into parent coordinates by adding the
                // button's X and Y; a button at X 200 with touch X 50 tests 250. Leaving the rect
                // cancels the pressed look.
                eventButton.GetHitRect(mRect);
                if (!mRect.Contains((int)Math.Round(eventButton.GetX() + e.GetX()), (int)Math.Round(eventButton.GetY() + e.GetY())))
                {
                    mTouchCancelled = true;
                    eventButton.SetNormalState();

                    if (v == mCancelPreviewButton)
                        mCancelPreviewButton.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.icon_cancel_filled, ColorUtils.WHITE));
                    else if (v == mConfirmPreviewButton)
                        mConfirmPreviewButton.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.icon_yes_filled, ColorUtils.WHITE));
                }
            }

            // Returning false leaves the event to the button's normal handling, so its click still
            // fires.
            return false;
        }

        public void OnClick(View v)
        {
            // A tap on a fully opaque hint replaces its timed fade with an immediate 1000 ms fade
            // and hide. The alpha check ignores taps while a fade is running.
            if (v == mFrontRgLayout && v.Alpha == 1f)
            {
                // Drops the pending ShowRgInfo steps so they cannot run against the new, shorter
                // schedule.
                mHandler.RemovePendingActions();
                mFrontRgLayout.SetAlpha(0f, 1000);
                mHandler.RunAfter(() =>
                {
                    mFrontRgLayout.SetVisible(false);
                    mFrontRgLayout.SetAlpha(1);
                }, 1000);
            }

            if (v == mBackRgLayout && v.Alpha == 1f)
            {
                mHandler.RemovePendingActions();
                mBackRgLayout.SetAlpha(0f, 1000);
                mHandler.RunAfter(() =>
                {
                    mBackRgLayout.SetVisible(false);
                    mBackRgLayout.SetAlpha(1);
                }, 1000);
            }
        }
    }
}
