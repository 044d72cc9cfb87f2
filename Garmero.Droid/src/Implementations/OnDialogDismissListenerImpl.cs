/*
 * Adapts an optional C# action to Android's dialog dismiss listener. A null action makes dismissal
 * do nothing, and the dialog argument is not passed on.
 */
using System;
using Android.Content;
using Java.Lang;

namespace Garmero.Droid.Implementations
{
    public class OnDialogDismissListenerImpl : Java.Lang.Object, IDialogInterfaceOnDismissListener
    {
        private readonly Action mOnDismiss;

        public OnDialogDismissListenerImpl(Action onDismiss)
        {
            mOnDismiss = onDismiss;
        }

        public void OnDismiss(IDialogInterface dialog)
        {
            mOnDismiss?.Invoke();
        }
    }
}
