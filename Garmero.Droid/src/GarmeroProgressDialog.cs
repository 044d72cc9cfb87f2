/*
 * Builds and shows a full-screen, non-cancelable loading overlay containing a card with a message
 * and a progress bar. Every Create overload funnels into Create(Context, string), which rejects a
 * null context and calls the private constructor. Fragment overloads also require the fragment to
 * be added, and message ids are turned into text through AndroidString.Get. After creation,
 * callers update the text or progress through the setters and end it with Dismiss, which reverses
 * the fade-in done at construction.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using AndroidX.Fragment.App;
using Garmero.Core.Managers;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid {
    /// <summary>
    /// Modal, non-cancelable progress overlay. It shows itself from the constructor, so callers get
    /// back a dialog that is already on screen, or null from the Create overloads when there is no
    /// valid context or attached fragment.
    /// </summary>
    public class GarmeroProgressDialog : BaseProgressDialog {
        private readonly FrameLayout mBackgroundLayout;
        private readonly CardView mCardView;
        private readonly ProgressBar mProgressBar;
        private readonly TextView mMessageText;

        /// <summary>
        /// All setup runs inside the try, so a failure is reported through MobileAlertManager and
        /// the half-built object is still returned to the Create caller.
        /// </summary>
        private GarmeroProgressDialog(Context context, string message) : base(context, Resource.Style.CustomProgressDialog) {
            try {
                View mContentView = LayoutInflater.FromContext(context).Inflate(Resource.Layout.activity_custom_progress_dialog, null);
                mMessageText = mContentView.FindViewById<TextView>(Resource.Id.message_text);
                mBackgroundLayout = mContentView.FindViewById<FrameLayout>(Resource.Id.background_layout);
                mCardView = mContentView.FindViewById<CardView>(Resource.Id.card_view);
                mProgressBar = mContentView.FindViewById<ProgressBar>(Resource.Id.progress_bar);

                mCardView.PreventCornerOverlap = false;

                // The negative margin pulls the bar 6 dp down over the card's bottom edge.
                mProgressBar.SetMarginBottomInDp(-6);

                mMessageText.Text = message;

                SetContentView(mContentView);

                // Set after SetContentView so the window fills the screen, and the transparent
                // background leaves only the inflated layout's own background visible.
                Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

                // With both flags off, neither an outside touch nor the back key closes the
                // dialog; only Dismiss does.
                SetCanceledOnTouchOutside(false);
                SetCancelable(false);
                Show();

                // Card and background are revealed only after Show, with the background fading to
                // full opacity over 200 ms, the mirror of Dismiss.
                mCardView.SetVisible();
                mBackgroundLayout.SetAlpha(1f, 200, null);
            } catch (Exception e) {
                MobileAlertManager.Alert(e, nameof(GarmeroProgressDialog) + ".Ctor");
            }
        }

        /// <summary>
        /// Fades out over 200 ms and dismisses after 350 ms, so the fade finishes before the window
        /// is removed.
        /// </summary>
        public override void Dismiss() {
            // The card disappears at once while the background is still fading out.
            mCardView?.SetVisible(false);
            mBackgroundLayout.SetAlpha(0f, 200, null);
            ActionUtils.RunAfter(SafeDismiss, 350);
        }

        public void SetMessage(int message) {
            mMessageText.SetText(message);
        }

        public void SetMessage(string message) {
            mMessageText.Text = message;
        }

        public void SetProgress(float progress) {
            // Switching to determinate first makes the numeric value visible instead of the
            // spinning state.
            mProgressBar.Indeterminate = false;
            try {
                // The animated overload is not present on older platform levels; the fallback sets
                // the progress without animation. The value is rounded to the nearest whole
                // number.
                mProgressBar.SetProgress(Convert.ToInt32(progress), true);
            } catch {
                // Convert.ToInt32 rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
                mProgressBar.Progress = Convert.ToInt32(progress);
            }

            mProgressBar.SetVisible();
        }

        public void SetIndeterminate(bool indeterminate) {
            // The bar is made visible before the mode is changed, so calling this also reveals a
            // bar that was hidden.
            mProgressBar.SetVisible();
            mProgressBar.Indeterminate = indeterminate;
        }

        public static GarmeroProgressDialog Create(BaseDialogFragment baseDialogFragment) {
            // Activity is null when the fragment is not attached, and Create(Context) then returns
            // null.
            return Create(baseDialogFragment.Activity);
        }

        public static GarmeroProgressDialog Create(string message) {
            // Uses the activity tracked by BaseCompatActivity, so this overload returns null when
            // none is current.
            Context context = BaseCompatActivity.CurrentActivity;
            return Create(context, message);
        }

        public static GarmeroProgressDialog Create(Context context) {
            if (context == null) {
                return null;
            }

            // Without a message, the default loading string resource is shown.
            return Create(context, Resource.String.loading);
        }

        public static GarmeroProgressDialog Create(Context context, int message) {
            if (context == null) {
                return null;
            }

            return Create(context, AndroidString.Get(message));
        }

        public static GarmeroProgressDialog Create(Context context, string message) {
            if (context == null) {
                return null;
            }

            return new GarmeroProgressDialog(context, message);
        }

        public static GarmeroProgressDialog Create(Fragment fragment) {
            // A fragment that is not added may have no activity, so it is rejected before Activity
            // is read.
            if (fragment == null || !fragment.IsAdded) {
                return null;
            }

            return Create(fragment.Activity);
        }

        public static GarmeroProgressDialog Create(Fragment fragment, int message) {
            if (fragment == null || !fragment.IsAdded) {
                return null;
            }

            return Create(fragment.Activity, AndroidString.Get(message));
        }

        public static GarmeroProgressDialog Create(Fragment fragment, string message) {
            if (fragment == null || !fragment.IsAdded) {
                return null;
            }

            return Create(fragment.Activity, message);
        }
    }
}
