/*
 * Callback that receives a dialog's Android Result code and an extras Bundle.
 */
using Android.App;
using Android.OS;

namespace Garmero.Droid
{
    public interface IDialogCallback
    {
        void OnDialogResult(Result result, Bundle extras);
    }
}
