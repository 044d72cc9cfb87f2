/*
 * A full-screen, non-cancelable loading dialog that hosts a CrossLoading spinner over a tinted
 * background. The private constructor builds, shows and starts it in one pass, so each Create
 * overload returns a dialog that is already visible. Dismiss fades the content out over 250 ms,
 * then stops the spinner and closes through SafeDismiss.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Garmero.Core.Managers;
using Garmero.Droid.Utils.Views.LayoutParams;
using System;

namespace Garmero.Droid
{
    public class FullScreenCrossLoading : BaseProgressDialog
    {
        #region Fields

        private readonly CrossLoading mCrossLoading;

        #endregion

        #region Ctor

        private FullScreenCrossLoading(Context context, string message, Color color, Color backgroundColor) : base(context, Resource.Style.ThemeTranslucent)
        {
            try
            {
                // Hides the keyboard before the overlay appears.
                Keyboard.Hide(null);

                mCrossLoading = new CrossLoading(context);
                mCrossLoading.Text = message;
                mCrossLoading.SetColor(color);

                SetContentView(mCrossLoading);

                // The window fills the screen and its own background is made transparent, so only
                // the parent view's color tints the screen.
                Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

                SetCanceledOnTouchOutside(false);
                // Neither outside taps nor back close it; only Dismiss does.
                SetCancelable(false);

                Show();
                
                (mCrossLoading.GetParentView() as View).SetBackgroundColor(backgroundColor);

                // Fills the window and centers the spinner's content.
                mCrossLoading.SetLayoutParams(LayoutParamsType.MATCH_PARENT, LayoutParamsType.MATCH_PARENT);
                mCrossLoading.SetGravity(GravityFlags.CenterHorizontal | GravityFlags.CenterVertical);

                mCrossLoading.Start();
            }
            catch (Exception ex)
            {
                // Errors are reported rather than thrown, so Create still returns an instance.
                MobileAlertManager.Alert(ex, "FullScreenCrossLoading.Ctor");
            }
        }
        #endregion

        #region Methods

        public void SetMessage(string message)
            => mCrossLoading.Text = message;

        /// <summary>
        /// Stop runs only after the fade, so the spinner keeps animating while it fades.
        /// SafeDismiss then calls Dialog.Dismiss rather than this override, which avoids a loop.
        /// </summary>
        public override void Dismiss()
            => ViewAnimator.Create(mCrossLoading.GetParentView())
                .WithDuration(250)
                .WithEndAction(() =>
                {
                    mCrossLoading?.Stop();
                    SafeDismiss();
                })
                .AnimateAlpha(0f);

        public static FullScreenCrossLoading Create(Context context, int resId)
            => Create(context, AndroidString.Get(resId));

        public static FullScreenCrossLoading Create(Context context, string message)
            => Create(context, message, ColorUtils.WHITE, ColorUtils.BLACK_54);

        public static FullScreenCrossLoading Create(Context context, string message, Color color, Color backgroundColor)
            => new FullScreenCrossLoading(context, message, color, backgroundColor);

        #endregion
    }
}
