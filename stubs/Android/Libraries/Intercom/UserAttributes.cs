// Stands in for the Intercom SDK's UserAttributes (Binding.Intercom.Android), which the
// generated Registration binding in Garmero.Android refers to. Plain: it holds nothing.
using System;
using Android.Runtime;

namespace Binding.Intercom.Android
{
    [Register("io/intercom/android/sdk/UserAttributes", DoNotGenerateAcw = true)]
    public class UserAttributes : Java.Lang.Object
    {
        protected UserAttributes(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }
}
