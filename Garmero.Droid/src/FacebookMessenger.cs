/*
 * Binds the ExternalApp install check and text sending to the com.facebook.orca package, with no
 * behaviour of its own.
 */
using Android.App;
using Android.Content;

namespace Garmero.Droid
{
    public class FacebookMessenger : ExternalApp
    {
        #region Protected Properties
        protected override string PACKAGE_NAME => "com.facebook.orca";
        #endregion

        #region Constructor
        public FacebookMessenger(Activity activity) : base(activity)
        {
        }
        #endregion
    }
}
