// Stands in for AndroidX.AsyncLayoutInflater. It inflates at once through the host's
// LayoutInflater and posts the callback to the main thread, as the real one calls back later.
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.AsyncLayoutInflater.View
{
    public class AsyncLayoutInflater : Java.Lang.Object
    {
        private readonly Context context;

        public AsyncLayoutInflater(Context context)
        {
            this.context = context;
        }

        public void Inflate(int resid, ViewGroup parent, IOnInflateFinishedListener callback)
        {
            var view = LayoutInflater.From(context).Inflate(resid, parent, false);
            new Handler(Looper.MainLooper).Post(() => callback.OnInflateFinished(view, resid, parent));
        }

        public interface IOnInflateFinishedListener : IJavaObject
        {
            void OnInflateFinished(Android.Views.View view, int resid, ViewGroup parent);
        }
    }
}
