/*
 * Passes WebView file-chooser requests to one action set by the host, giving it the callback that
 * receives the chosen files.
 */
using System;
using Android.Webkit;
using Java.Interop;
using Java.Lang;

namespace Garmero.Droid
{
    public class CustomWebChromeClient : WebChromeClient
    {
        private Action<IValueCallback> mOnShowFileChooserAction;

        public void SetOnShowFileChooserAction(Action<IValueCallback> onShowFileChooserListener)
        {
            mOnShowFileChooserAction = onShowFileChooserListener;
        }

        public override bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams)
        {
            if (mOnShowFileChooserAction != null)
            {
                mOnShowFileChooserAction.Invoke(filePathCallback);
                // Returning true tells WebView the callback will be answered; with no action set,
                // the base behaviour applies.
                return true;
            }

            return base.OnShowFileChooser(webView, filePathCallback, fileChooserParams);
        }

        /// <summary>
        /// Exported so Java code can call it by this name. It forwards to the same action and does
        /// nothing when none is set.
        /// </summary>
        [Export]
        public void openFileChooser(IValueCallback uploadMsg, Java.Lang.String acceptType, Java.Lang.String capture)
        {
            mOnShowFileChooserAction?.Invoke(uploadMsg);
        }
    }
}
