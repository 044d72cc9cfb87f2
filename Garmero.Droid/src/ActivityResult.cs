using System;
using Android.App;
using Android.Content;

namespace Garmero.Droid
{
    /// <summary>
    /// Hands the result of a returning screen to a handler.
    /// </summary>
    public static class ActivityResult
    {
        public static void OnActivityResult(OnActivityResultHandler handler, Activity activity, int requestCode, Result resultCode, Intent data, Action successAction)
        {
            handler.Handle(activity, requestCode, resultCode, data, successAction);
        }
    }
}
