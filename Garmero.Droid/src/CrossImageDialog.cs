/*
 * Shows a full-screen dialog with a transparent window. Its content is inflated from a layout and
 * filled from members that each subclass overrides: image size and drawable, title, body, optional
 * button configs and optional bottom text. Construction runs the whole flow at once: it hides the
 * keyboard, builds and fills the content view, then creates and shows the dialog while the content
 * fades in. Key events and Dismiss end the same way, with a fade-out followed by dismissing the
 * dialog. Button clicks go to the virtual OnFirstButtonClick and OnSecondButtonClick, which do
 * nothing unless overridden.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    /// <summary>
    /// Full-screen dialog with image, title, body, up to two buttons and a bottom text; subclasses
    /// supply the content.
    /// </summary>
    public abstract class CrossImageDialog :  Java.Lang.Object, IDialogInterfaceOnKeyListener
    {
        private Android.App.Dialog mDialog;

        /// <summary>
        /// Starts false, so Back is ignored until SetCanceledOnBack(true) is called.
        /// </summary>
        private bool mIsCancellableOnBack;

        private Context mContext;

        private View mContentView;

        private ImageView mImageView;

        private CustomTextView mTitleText;

        private CustomTextView mBodyText;

        private CrossEditText mCrossEditText;

        private CrossButton mFirstButton;

        private CrossButton mSecondButton;

        private CustomTextView mBottomText;

        /// <summary>
        /// Width and height in dp, passed to SetLayoutParamsInDp for the image view.
        /// </summary>
        protected abstract (int Width, int Height) ImageSize { get; }

        protected abstract int ImageResId { get; }

        protected abstract string Title { get; }

        protected abstract string Body { get; }

        /// <summary>
        /// Defaults to null when not overridden.
        /// </summary>
        protected virtual string BottomText { get; }

        /// <summary>
        /// Null unless overridden, so the first button stays hidden by default; a value supplies
        /// both its style and its title.
        /// </summary>
        protected virtual (CrossButtonStyle crossButtonStyle, String Text)? FirstButtonConfig { get; }

        protected virtual (CrossButtonStyle crossButtonStyle, String Text)? SecondButtonConfig { get; }

        /// <summary>
        /// The dialog is shown as soon as the object is built; failures are reported, not thrown.
        /// </summary>
        public CrossImageDialog(Context context)
        {
            mContext = context;

            Keyboard.Hide();

            try
            {
                // Overridden members are read here, inside the base constructor, so they run
                // before the subclass constructor body and cannot rely on fields that body
                // assigns.
                this.BuildContentView();

                mDialog = new Android.App.Dialog(mContext, Resource.Style.FullScreenDialogTheme);
                mDialog.SetContentView(mContentView);
                // The layout is inflated without a parent, so the window size is set here to fill
                // the screen.
                mDialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                mDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                mDialog.SetCanceledOnTouchOutside(false);
                mDialog.SetOnKeyListener(this);
                mDialog.Show();
            }
            catch (Exception e)
            {
                // If the failure happens before the dialog is created, mDialog stays null, and
                // SetCanceledOnTouchOutside and Dismiss then skip it through their
                // null-conditional calls.
                MobileAlertManager.Alert(e, "Ctor FullScreenCrossLoading");
            }
        }

        /// <summary>
        /// Any key dismisses the dialog, except Back when back cancelling is off, which is
        /// swallowed.
        /// </summary>
        public bool OnKey(IDialogInterface dialog, [Android.Runtime.GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (e.KeyCode == Keycode.Back && mIsCancellableOnBack == false)
                return true;

            // Dismiss goes through the fade, so the dialog stays on screen for the length of the
            // animation.
            this.Dismiss();
            return true;
        }

        public void SetCanceledOnBack(bool cancel) => mIsCancellableOnBack = cancel;

        /// <summary>
        /// Has no effect if the constructor failed before creating the dialog.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel) => mDialog?.SetCanceledOnTouchOutside(cancel);

        /// <summary>
        /// Fades the content out and dismisses only after the animation ends.
        /// </summary>
        public void Dismiss()
        {
            // If the content view was never inflated, nothing happens and the dialog stays open.
            if (mContentView.IsNotNull())
                ViewAnimator.Create(mContentView).WithEndAction(() =>
                {
                    mDialog?.TryDismiss();
                }).AnimateAlpha(0);
        }

        public virtual void OnFirstButtonClick(){}

        public virtual void OnSecondButtonClick(){}

        private void BuildContentView()
        {
            mContentView = LayoutInflater.FromContext(mContext).Inflate(Resource.Layout.cross_image_dialog, null);
            // Starts invisible and fades in after layout, posted so the view exists when
            // animating.
            mContentView.Alpha = 0;
            mContentView.Post(() => {  
                ViewAnimator.Create(mContentView).AnimateAlpha(0,1); 
            });
            this.BuildImageView();
            this.BuildTitleText();
            this.BuildBodyText();
            this.BuildCrossEditText();
            this.BuildFirstButton();
            this.BuildSecondButton();
            this.BuildBottomText();
        }

        void BuildImageView()
        {
            mImageView = mContentView.FindViewById<ImageView>(Resource.Id.image);
            LayoutParametersUtils.SetLayoutParamsInDp(mImageView, (float) ImageSize.Width, (float) ImageSize.Height);
            mImageView.SetImageDrawable(DrawableUtils.GetDrawable(ImageResId));
        }

        void BuildTitleText()
        {
            mTitleText = mContentView.FindViewById<CustomTextView>(Resource.Id.title);
            // Title and Body are set as given, so a null value leaves the text empty.
            mTitleText.Text = this.Title;
        }

        void BuildBodyText()
        {
            mBodyText = mContentView.FindViewById<CustomTextView>(Resource.Id.body);
            mBodyText.Text = this.Body;
        }

        void BuildCrossEditText()
        {
            mCrossEditText = mContentView.FindViewById<CrossEditText>(Resource.Id.crossEditText);
            // The edit text in the shared layout is always hidden, and nothing here shows it
            // again.
            mCrossEditText.SetVisible(false);
        }

        void BuildFirstButton()
        {
            mFirstButton = mContentView.FindViewById<CrossButton>(Resource.Id.firstButton);
            // The click handler is wired even when the button ends up hidden.
            mFirstButton.OnClick = this.OnFirstButtonClick;

            // A button is shown only when its config has a value; otherwise it is hidden and its
            // click handler never reached.
            if (this.FirstButtonConfig.HasValue)
            {
                mFirstButton.SetVisible(true);
                mFirstButton.SetStyle(this.FirstButtonConfig.Value.crossButtonStyle);
                mFirstButton.Title = this.FirstButtonConfig.Value.Text;
            }
            else
            {
                mFirstButton.SetVisible(false);
            }
        }

        void BuildSecondButton()
        {
            mSecondButton = mContentView.FindViewById<CrossButton>(Resource.Id.secondButton);
            // Same wiring as the first button, driven by SecondButtonConfig.
            mSecondButton.OnClick = this.OnSecondButtonClick;

            if (this.SecondButtonConfig.HasValue)
            {
                mSecondButton.SetVisible(true);
                mSecondButton.SetStyle(this.SecondButtonConfig.Value.crossButtonStyle);
                mSecondButton.Title = this.SecondButtonConfig.Value.Text;
            }
            else
            {
                mSecondButton.SetVisible(false);
            }
        }

        void BuildBottomText()
        {
            mBottomText = mContentView.FindViewById<CustomTextView>(Resource.Id.bottomText);

            // The bottom text is hidden when BottomText is null.
            if (BottomText.IsNotNull())
            {
                mBottomText.Text = this.BottomText;
                mBottomText.SetVisible(true);
            }
            else
            {
                mBottomText.SetVisible(false);
            }
        }
    }
}
