/*
 * Permission result callback that carries one Permission result for the whole array of permission
 * names.
 */
using Android.Content.PM;

namespace Garmero.Droid
{
    public interface IOnRequestPermissionsResultListener
    {
        void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission result);
    }
}
