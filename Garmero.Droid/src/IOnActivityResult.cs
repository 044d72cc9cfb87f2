/*
 * Receives an activity result as a request code, a Result code and the returned Intent.
 */
using Android.App;
using Android.Content;

namespace Garmero.Droid
{
    public interface IOnActivityResult
    {
        void OnActivityResult(int requestCode, Result resultCode, Intent data);
    }
}
