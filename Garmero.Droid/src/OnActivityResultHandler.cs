using System;
using Android.App;
using Android.Content;

namespace Garmero.Droid
{
    /// <summary>
    /// Decides what the result of a returning screen means for the screen that started it: an Ok
    /// result runs the success action, any other result does nothing.
    /// </summary>
    public class OnActivityResultHandler
    {
        public virtual void Handle(Activity activity, int requestCode, Result resultCode, Intent data, Action successAction)
        {
            if (resultCode == Result.Ok)
            {
                successAction?.Invoke();
            }
        }
    }
}
