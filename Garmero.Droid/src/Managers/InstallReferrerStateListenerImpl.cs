using System;
using Com.Android.Installreferrer.Api;
using Object = Java.Lang.Object;

namespace Garmero.Droid.Managers
{
    /// <summary>
    /// Adapts the Java listener to delegates. Both delegates must be assigned before the service
    /// calls back, since they are invoked without a null check.
    /// </summary>
    internal sealed class InstallReferrerStateListenerImpl : Object, IInstallReferrerStateListener
    {
        public Action<int> InstallReferrerSetupFinished;
        public Action InstallReferrerServiceDisconnected;

        /// Called to notify that the connection to the Install Referrer service is lost
        public void OnInstallReferrerServiceDisconnected()
        {
            InstallReferrerServiceDisconnected();
        }

        /// Called to notify that setup is complete
        /// <param name="p0">Response code of the Install Referrer service.</param>
        public void OnInstallReferrerSetupFinished(int p0)
        {
            InstallReferrerSetupFinished(p0);
        }
    }
}
