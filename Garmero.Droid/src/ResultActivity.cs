/*
 * Shows a transparent, empty activity that launches another activity for a result and passes the
 * result code and data to a callback. Start opens this activity, waits for its instance, stores
 * the callback on it and then launches the target. When the result arrives, this activity finishes
 * before the callback runs.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Garmero.Droid.Utils;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/Theme.AppCompat.Translucent")]
    public class ResultActivity : BaseCompatActivity
    {
        protected override int LayoutResource => Resource.Layout.empty_layout;

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            Finish();

            mOnResult?.Invoke(resultCode, data);
        }

        /// <summary>
        /// Set by Start only after the instance exists. A null value means the result is dropped.
        /// </summary>
        private Action<Result, Intent> mOnResult;

        public static async void Start<T>(Bundle extras, Action<Result, Intent> onResult)
        {
            var activity = await ActivityUtils.StartActivity<ResultActivity>();

            activity.mOnResult = onResult;

            activity.StartActivityForResult(typeof(T), extras);
        }

        public static async void Start(Intent intent, Action<Result, Intent> onResult)
        {
            var activity = await ActivityUtils.StartActivity<ResultActivity>();

            activity.mOnResult = onResult;

            activity.StartActivityForResult(intent, 0);
        }
    }
}
