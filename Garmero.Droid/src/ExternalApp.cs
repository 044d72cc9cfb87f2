/*
 * Targets one app by package name. It checks whether that app is installed and sends it plain text
 * through ACTION_SEND. If that app has no matching activity, a toast names the app. Any other
 * failure falls back to a general text share.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Garmero.Droid.Utils.Phone;
using Java.Lang;

namespace Garmero.Droid
{
    public abstract class ExternalApp
    {
        #region Protected Properties
        protected Activity mActivity;

        protected abstract string PACKAGE_NAME { get; }
        #endregion

        #region Constructor
        public ExternalApp(Activity activity)
        {
            this.mActivity = activity;
        }
        #endregion

        #region Methods
        public bool IsInstalled()
        {
            try
            {
                // An exception, such as for a package that isn't installed, counts as not
                // installed.
                mActivity.PackageManager.GetPackageInfo(PACKAGE_NAME, PackageInfoFlags.Activities);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void SendMessage(string message)
        {
            try
            {
                Intent sendIntent = new Intent();
                sendIntent.SetAction(Intent.ActionSend);
                sendIntent.PutExtra(Intent.ExtraText, message);
                sendIntent.SetType("text/plain");
                // Pinning the package means nothing else can receive the intent. If the app is
                // absent, ActivityNotFoundException is thrown.
                sendIntent.SetPackage(PACKAGE_NAME);
                mActivity.StartActivity(sendIntent);
            }
            catch (ActivityNotFoundException)
            {
                // The dots in the package name become underscores. For example, com.facebook.orca
                // gives external_app_package_com_facebook_orca.
                CustomToast.Create(AndroidString.Get(Resource.String.external_app_not_installed, Locales.Translate("external_app_package_"+PACKAGE_NAME.Replace('.','_'))));
            }
            catch (Exception)
            {
                ShareIntent.ShareText(mActivity, string.Empty, message);
            }
        }
        #endregion
    }
}
