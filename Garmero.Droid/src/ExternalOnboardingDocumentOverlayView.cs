/*
 * Overlay drawn over a camera capture for a document photo or a selfie. It wires its buttons to
 * the owner's OnCaptureClick, OnCaptureConfirmClick and OnCancelClick actions, and switches
 * between a capture state and a preview state. SetCapture shows the taken bitmap and enters
 * preview; SetToCaptureState returns to capture. Each switch cross-fades the controls and swaps
 * the title text half-way through. The actions, GetTitleFunc and, for non-selfie documents,
 * GetMaskFunc are called without null checks, so they must be set before the first click or state
 * change.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Utils.Views;
using System;
using System.Threading.Tasks;

namespace Garmero.Droid
{
    public class ExternalOnboardingDocumentOverlayView : FrameLayout
    {
        /// <summary>
        /// Length of each fade in milliseconds. A title swap takes twice this: fade out, wait, then
        /// fade in.
        /// </summary>
        private const int ANIMATION_DURATION = 250;

        private TextView mTitleText;
        private TextView mCancelText;
        private CrossButton mCancelPreviewButton;
        private CrossButton mConfirmPreviewButton;
        private ProgressBar mProgressBar;
        private GarmeroFrameLayout mTakePreviewButton;
        private RelativeLayout mTakePreviewLayout;
        private LinearLayout mConfirmPreviewLayout;
        private CustomImageView mMaskImageView;
        private CustomImageView mFullScreenMaskImageView;
        private CustomImageView mCaptureImageView;
        private RelativeLayout mBottomLayout;
        private RelativeLayout mTopLayout;

        /// <summary>
        /// Fixed at construction. Selfies use the full-screen mask and coloured top and bottom
        /// bars; other documents use the mask image from GetMaskFunc.
        /// </summary>
        private readonly Boolean mIsSelfieDocument;
        public Boolean IsPreviewMode;

        public Action OnCaptureClick;
        public Action OnCaptureConfirmClick;
        public Action OnCancelClick;

        /// <summary>
        /// Receives the preview flag and returns the title for that state.
        /// </summary>
        public Func<Boolean, String> GetTitleFunc { get; set; }

        /// <summary>
        /// Returns a drawable resource id. It is read on every state change for non-selfie
        /// documents.
        /// </summary>
        public Func<Int32> GetMaskFunc { get; set; }

        public ExternalOnboardingDocumentOverlayView( Context context, Boolean isSelfieDocument ) : base( context )
        {
            mIsSelfieDocument = isSelfieDocument;

            Init();
        }

        private void Init()
        {
            // Inflates the overlay layout directly into this FrameLayout, so the FindViewById
            // calls below search it.
            Inflate( Context, Resource.Layout.view_capture_document_overlay, this );

            mCaptureImageView = FindViewById<CustomImageView>( Resource.Id.image_preview_capture );

            mTitleText = FindViewById<TextView>( Resource.Id.text_title );
            mCancelText = FindViewById<TextView>( Resource.Id.text_cancel );

            mTakePreviewButton = FindViewById<GarmeroFrameLayout>( Resource.Id.frame_take_preview );
            mTakePreviewLayout = FindViewById<RelativeLayout>( Resource.Id.take_preview_layout );

            mCancelPreviewButton = FindViewById<CrossButton>( Resource.Id.button_cancel_preview );
            mConfirmPreviewButton = FindViewById<CrossButton>( Resource.Id.button_confirm_preview );
            mConfirmPreviewLayout = FindViewById<LinearLayout>( Resource.Id.confirm_preview_layout );

            mProgressBar = FindViewById<ProgressBar>( Resource.Id.progress_preview );

            mMaskImageView = FindViewById<CustomImageView>( Resource.Id.image_mask );
            mFullScreenMaskImageView = FindViewById<CustomImageView>( Resource.Id.image_full_screen_mask );

            mTopLayout = FindViewById<RelativeLayout>( Resource.Id.top_layout );
            mBottomLayout = FindViewById<RelativeLayout>( Resource.Id.bottom_layout );

            mCancelPreviewButton.SetOnClickListener( () =>
            {
                OnCancelClick();
            } );

            mConfirmPreviewButton.SetOnClickListener( () =>
            {
                OnCaptureConfirmClick();
            } );

            mCancelText.SetOnClickListener( () =>
            {
                OnCancelClick();
            } );

            mTakePreviewButton.SetOnClickListener( () =>
            {
                // After the capture request, the button is disabled and hidden and a progress bar
                // shown, so repeated taps cannot start more captures. Only the capture-state
                // branch of SetPreviewMode turns it back on.
                OnCaptureClick();
                mTakePreviewButton.Enabled = false;
                mTakePreviewButton.SetVisible( false );
                mCancelText.SetVisible( false );
                mProgressBar.SetVisible( true );
            } );

            if ( mIsSelfieDocument )
            {
                // Height is zero before layout, so the full-screen mask is sized in a posted
                // action that runs once the overlay has been measured.
                Post( () =>
                {
                    mFullScreenMaskImageView.SetHeightInPx( Height );
                    mFullScreenMaskImageView.SetVisible( true );
                } );
            }
            else
                mMaskImageView.SetVisible( true );

            // The preview image is likewise sized to the overlay's final width and height after
            // layout.
            Post( () => mCaptureImageView.SetLayoutParamsInPx( Width, Height ) );
        }

        public void SetCapture( Bitmap bitmap )
        {
            mCaptureImageView.SetImageBitmap( bitmap );
            mCaptureImageView.SetVisible( true );

            // The bitmap is shown first, so it is already visible when the controls start fading
            // into preview.
            SetPreviewMode( true );
        }

        public void SetToCaptureState()
        {
            SetPreviewMode( false );
        }

        private void SetPreviewMode( Boolean previewMode)
        {
            IsPreviewMode = previewMode;

            if ( mIsSelfieDocument )
            {
                // For selfies, the top and bottom bars turn to the primary colour in preview and
                // back to transparent for capture.
                mTopLayout.SetBackgroundColor( IsPreviewMode ? ColorUtils.PRIMARY : Android.Graphics.Color.Transparent );
                mBottomLayout.SetBackgroundColor( IsPreviewMode ? ColorUtils.PRIMARY : Android.Graphics.Color.Transparent );
            }
            else
            {
                mMaskImageView.SetImageResource( GetMaskFunc() );
            }

            AnimateViewsVisibility();

            // Returning to capture resets the state the take-preview click left behind and hides
            // the previous picture.
            if ( IsPreviewMode == false )
            {
                mTakePreviewButton.Enabled = true;
                mTakePreviewButton.SetVisible( true );
                mProgressBar.SetVisible( false );
                mCaptureImageView.SetVisible( false );
            }

            // The title fades out, and after the delay IsPreviewMode is read again. If the state
            // flipped during the wait, the text matches the latest state.
            GarmeroMainThread.InvokeOnMainThread( async () =>
            {
                ViewAnimator.Create( mTitleText ).WithDuration( ANIMATION_DURATION ).AnimateAlpha( 0.0f );

                await Task.Delay( ANIMATION_DURATION );

                mTitleText.Text = GetTitleFunc( IsPreviewMode );
                ViewAnimator.Create( mTitleText ).WithDuration( ANIMATION_DURATION ).AnimateAlpha( 1.0f );
            } );
        }

        private void AnimateViewsVisibility()
        {
            // Fading views get their visibility applied in the end actions, once each fade
            // finishes. Both masks are faded whichever one is actually shown.
            if ( IsPreviewMode )
            {
                ViewAnimator.Create( mTakePreviewLayout )
                    .WithDuration( ANIMATION_DURATION )
                    .WithEndAction( () => mTakePreviewLayout.SetVisible( false ))
                    .AnimateAlpha( from: 1.0f, to: 0.0f );

                ViewAnimator.Create( mCancelText )
                    .WithDuration( ANIMATION_DURATION )
                    .WithEndAction( () => mCancelText.SetVisible( false ) )
                    .AnimateAlpha( from: 1.0f, to: 0.0f );

                ViewAnimator.Create( mConfirmPreviewLayout )
                    .WithDuration( ANIMATION_DURATION )
                    .WithEndAction( () => mConfirmPreviewLayout.SetVisible( true ) )
                    .AnimateAlpha( from: 0.0f, to: 1.0f );

                ViewAnimator.Create( mFullScreenMaskImageView ).WithDuration( ANIMATION_DURATION ).AnimateAlpha( 0.0f );
                ViewAnimator.Create( mMaskImageView ).WithDuration( ANIMATION_DURATION ).AnimateAlpha( 0.0f );
            }
            else
            {
                ViewAnimator.Create( mTakePreviewLayout )
                    .WithDuration( ANIMATION_DURATION )
                    .WithEndAction( () => mTakePreviewLayout.SetVisible( true ) )
                    .AnimateAlpha( from: 0.0f, to: 1.0f );

                ViewAnimator.Create( mCancelText )
                    .WithDuration( ANIMATION_DURATION )
                    .WithEndAction( () => mCancelText.SetVisible( true ) )
                    .AnimateAlpha( from: 0.0f, to: 1.0f );

                ViewAnimator.Create( mConfirmPreviewLayout )
                    .WithDuration( ANIMATION_DURATION )
                    .WithEndAction( () => mConfirmPreviewLayout.SetVisible( false ) )
                    .AnimateAlpha( from: 1.0f, to: 0.0f );

                ViewAnimator.Create( mFullScreenMaskImageView ).WithDuration( ANIMATION_DURATION ).AnimateAlpha( 1.0f );
                ViewAnimator.Create( mMaskImageView ).WithDuration( ANIMATION_DURATION ).AnimateAlpha( 1.0f );
            }
        }
    }
}
