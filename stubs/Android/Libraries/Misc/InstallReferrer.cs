// Stands in for the Play Install Referrer library (Com.Android.Installreferrer.Api). Plain: the
// service is unavailable; a connection answers "service unavailable".
using Android.Content;
using Android.Runtime;

namespace Com.Android.Installreferrer.Api
{
    public interface IInstallReferrerStateListener : IJavaObject
    {
        void OnInstallReferrerServiceDisconnected();

        void OnInstallReferrerSetupFinished(int responseCode);
    }

    public sealed class ReferrerDetails : Java.Lang.Object
    {
        public string InstallReferrer { get; internal set; }
    }

    public class InstallReferrerClient : Java.Lang.Object
    {
        private const int ServiceUnavailable = 1;

        private InstallReferrerClient()
        {
        }

        /// <summary>No connection is ever made, so there are no details.</summary>
        public ReferrerDetails InstallReferrer => null;

        public static Builder NewBuilder(Context context) => new Builder();

        public void StartConnection(IInstallReferrerStateListener listener)
        {
            listener.OnInstallReferrerSetupFinished(ServiceUnavailable);
        }

        public void EndConnection()
        {
        }

        public sealed class Builder : Java.Lang.Object
        {
            internal Builder()
            {
            }

            public InstallReferrerClient Build() => new InstallReferrerClient();
        }
    }
}
