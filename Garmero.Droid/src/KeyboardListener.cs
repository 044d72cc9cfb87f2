/*
 * Reports soft-keyboard visibility and height by measuring how much of the window is hidden on
 * each layout pass. On every global layout, the root view's height minus the status bar, the
 * navigation bar and the visible display frame gives the keyboard height. The listener is told
 * show (with that height) or hide. Registration is tracked so that repeated Register or Unregister
 * calls do not add or remove the observer twice. Errors in any step are reported instead of
 * thrown.
 */
using System;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;
using Garmero.Core.Managers;
using Java.Lang;
using Exception = System.Exception;

namespace Garmero.Droid
{
    public class KeyboardListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
    {
        private readonly IOnKeyboardChangeListener mOnKeyboardChangeListener;
        private readonly View mRootLayout;
        
        private Activity mActivity;
        private bool mRegistered;

        public KeyboardListener(View rootLayout, IOnKeyboardChangeListener onKeyboardChangeListener)
        {
            mRootLayout = rootLayout;
            mOnKeyboardChangeListener = onKeyboardChangeListener;
            // The root view's Context must be an Activity, or this cast throws.
            mActivity = (Activity) rootLayout.Context;
        }

        /// <summary>
        /// Runs on every layout pass, so the change listener may get repeated show or hide calls
        /// with the same state.
        /// </summary>
        public void OnGlobalLayout()
        {
            try
            {
                int navigationBarHeight = 0;
                int resourceId = mActivity.Resources.GetIdentifier("navigation_bar_height", "dimen", "android");
                // An identifier of 0 means the system dimension was not found, and that bar then
                // counts as 0 px.
                if (resourceId > 0)
                {
                    navigationBarHeight = mActivity.Resources.GetDimensionPixelSize(resourceId);
                }

                int statusBarHeight = 0;
                resourceId = mActivity.Resources.GetIdentifier("status_bar_height", "dimen", "android");
                if (resourceId > 0)
                {
                    statusBarHeight = mActivity.Resources.GetDimensionPixelSize(resourceId);
                }

                Rect displayFrame = new Rect();
                mActivity.Window.DecorView.GetWindowVisibleDisplayFrame(displayFrame);
                // Example: a root height of 2000 px, a status bar of 60, a navigation bar of 120
                // and a visible frame of 1400 give 420, reported as shown with 420 px. A visible
                // frame of 1820 gives 0, reported as hidden.
                int keyboardHeight = mRootLayout.RootView.Height - statusBarHeight - navigationBarHeight - displayFrame.Height();

                if (keyboardHeight <= 0)
                {
                    mOnKeyboardChangeListener.OnHideKeyboard();
                }
                else
                {
                    mOnKeyboardChangeListener.OnShowKeyboard(keyboardHeight);
                }
            }
            catch (Exception ex)
            {
                MobileAlertManager.Alert(ex, nameof(KeyboardListener) + "." + nameof(OnGlobalLayout) + "()");
            }
        }

        public void Register()
        {
            if (mRegistered)
            {
                return;
            }

            try
            {
                mRootLayout.ViewTreeObserver.AddOnGlobalLayoutListener(this);
                // The flag is set only after the listener is actually added, so a failed add can
                // be retried.
                mRegistered = true;
            }
            catch (Exception ex)
            {
                MobileAlertManager.Alert(ex, nameof(KeyboardListener) + "." + nameof(Register) + "()");
            }
        }

        public void Unregister()
        {
            if (mRegistered)
            {
                try
                {
                    mRootLayout.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);
                    // If removal throws, the flag stays true and a later Unregister tries again.
                    mRegistered = false;
                }
                catch (Exception ex)
                {
                    MobileAlertManager.Alert(ex, nameof(KeyboardListener) + "." + nameof(Unregister) + "()");
                }
            }
        }
    }
}
