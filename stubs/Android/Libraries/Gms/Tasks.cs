// Stands in for Google Play services' Android.Gms.Tasks (Task, IOnCompleteListener) and
// Android.Gms.Common (GoogleApiAvailability, ConnectionResult, ApiException and status codes).
// Plain: Play services are not available on this device; tasks finish at once with the answer
// the stand-in gives.
using Android.App;
using Android.Content;
using Android.Runtime;

namespace Android.Gms.Tasks
{
    public abstract class Task : Java.Lang.Object
    {
        public abstract bool IsSuccessful { get; }

        public abstract Java.Lang.Object GetResult(Java.Lang.Class exceptionType);

        public abstract Task AddOnCompleteListener(IOnCompleteListener listener);
    }

    public interface IOnCompleteListener : IJavaObject
    {
        void OnComplete(Task task);
    }

    /// <summary>A task already finished, with a result or with the exception it failed with.</summary>
    internal sealed class DoneTask : Task
    {
        private readonly Java.Lang.Object result;
        private readonly Java.Lang.Exception exception;

        private DoneTask(Java.Lang.Object result, Java.Lang.Exception exception)
        {
            this.result = result;
            this.exception = exception;
        }

        public static DoneTask FromResult(Java.Lang.Object result) => new DoneTask(result, null);

        public static DoneTask FromException(Java.Lang.Exception exception) => new DoneTask(null, exception);

        public override bool IsSuccessful => exception == null;

        public override Java.Lang.Object GetResult(Java.Lang.Class exceptionType)
        {
            if (exception != null)
            {
                throw exception;
            }
            return result;
        }

        public override Task AddOnCompleteListener(IOnCompleteListener listener)
        {
            listener.OnComplete(this);
            return this;
        }
    }
}

namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0;
        internal const int ServiceMissing = 1;
    }

    public sealed class GoogleApiAvailability : Java.Lang.Object
    {
        private GoogleApiAvailability()
        {
        }

        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.ServiceMissing;
    }
}

namespace Android.Gms.Common.Apis
{
    public static class CommonStatusCodes
    {
        public const int Success = 0;
        public const int ResolutionRequired = 6;
        public const int NetworkError = 7;
        public const int Canceled = 16;
    }

    public class ApiException : Java.Lang.Exception
    {
        internal ApiException(int statusCode)
            : base(statusCode.ToString(System.Globalization.CultureInfo.InvariantCulture))
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }

    public class ResolvableApiException : ApiException
    {
        internal ResolvableApiException(int statusCode)
            : base(statusCode)
        {
        }

        /// <summary>Nothing can be resolved here: the activity gets no result.</summary>
        public void StartResolutionForResult(Activity activity, int requestCode)
        {
        }
    }
}
