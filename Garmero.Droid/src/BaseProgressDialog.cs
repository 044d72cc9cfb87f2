/*
 * A Dialog base that guards showing and dismissing. Show does nothing if the dialog is already up
 * or its context is a finishing Activity, and it swallows any exception. Subclasses close through
 * SafeDismiss, which closes only a dialog that is showing and whose decor view is still attached,
 * and which reports failures.
 */
using Android.App;
using Android.Content;
using Garmero.Core.Managers;
using System;

namespace Garmero.Droid
{
    public abstract class BaseProgressDialog : Dialog
    {
        protected BaseProgressDialog(Context context, int themeResId) : base(context, themeResId)
        {
        }

        /// <summary>
        /// Calls the virtual Dismiss, so a subclass override, such as an animated one, is what runs
        /// after the delay.
        /// </summary>
        public void DismissDelayed(int millis)
            => ActionUtils.RunAfter(Dismiss, millis);

        protected void SafeDismiss()
        {
            try
            {
                if (!IsShowing)
                    return;

                if (!Window.DecorView.IsAttachedToWindow)
                    return;

                // This calls Dialog.Dismiss directly, bypassing any subclass override, so an
                // override of Dismiss can call SafeDismiss without recursing.
                base.Dismiss();
            }
            catch (Exception ex)
            {
                MobileAlertManager.Alert(ex, "BaseProgressDialog.SafeDismiss",
                    MobileAlertManager.ValidateParameters(this, Context));
            }
        }

        public override void Show()
        {
            try
            {
                if (IsShowing)
                    return;

                if (Context is Activity activity)
                {
                    if (activity.IsFinishing)
                        return;
                }

                base.Show();
            }
            catch
            { }
        }
    }
}
