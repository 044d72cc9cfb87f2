/*
 * Extension and static helpers for Android activity navigation. They start activities from the
 * app's current or navigation activity, close activities with paired enter and exit animations,
 * and set result intents for callers. The async start helpers and RunAfterPosted poll
 * BaseCompatActivity's record of opened activities every 200 ms, so they complete only once an
 * activity of the requested type is reported as opened there. RunAfterPosted also waits on that
 * activity's AfterPosted event before running the caller's action.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Views;
using Garmero.Core;
using Garmero.Core.Managers;
using Object = Java.Lang.Object;

namespace Garmero.Droid
{
    public static partial class ActivityUtils
    {
        public static void OpenFromTheBottom(this Activity activity)
        {
            // The same animation resource fills both the enter and exit slots;
            // OverridePendingTransition only affects the transition started by the StartActivity
            // or Finish call just before it, so callers must invoke this right after starting the
            // activity.
            activity.OverridePendingTransition(Garmero.Droid.Resource.Animation.anim_slide_up, Garmero.Droid.Resource.Animation.anim_slide_up);
        }

        public static void OpenFromTheLeft(this Activity activity)
        {
            activity.OverridePendingTransition(Garmero.Droid.Resource.Animation.anim_from_left, Garmero.Droid.Resource.Animation.anim_from_left);
        }

        public static void OpenWithFadeIn(this Activity activity)
        {
            activity.OverridePendingTransition(Garmero.Droid.Resource.Animation.anim_fade_in, Resource.Animation.anim_fade_out);
        }

        public static void CloseActivityWithFadeOut(this Activity activity)
        {
            // Finish runs first and the override right after it, so the fade pair replaces the
            // default animation of this particular close.
            activity.Finish();

            activity.OverridePendingTransition(Garmero.Droid.Resource.Animation.anim_fade_in, Resource.Animation.anim_fade_out);
        }

        public static void CloseActivity(this Activity activity)
        {
            // Exceptions from finishing or overriding the transition are caught and ignored, so
            // callers get no signal when the activity could not be closed.
            try
            {
                activity.Finish();

                activity.OverridePendingTransition(Garmero.Droid.Resource.Animation.anim_slide_up, Garmero.Droid.Resource.Animation.anim_slide_down);
            }
            catch (Exception e)
            {
            }
        }

        public static void CloseActivity(this Activity activity, int delay)
        {
            // The parameterless Handler binds to the calling thread's Looper, so this must be
            // called from a thread that has one, normally the UI thread; a delay of 300 closes the
            // activity about 0.3 s later.
            new Handler().PostDelayed(() => { CloseActivity(activity); }, delay);
        }

        public static void CloseActivityToRight(this Activity activity, int delay)
        {
            // Same delayed scheduling as CloseActivity(activity, delay), but it ends with the
            // slide-left exit animation.
            new Handler().PostDelayed(() => { CloseActivityToRight(activity); }, delay);
        }

        public static void CloseActivityToRight(this Activity activity)
        {
            try
            {
                activity.Finish();

                activity.OverridePendingTransition(Garmero.Droid.Resource.Animation.anim_slide_left, Garmero.Droid.Resource.Animation.anim_slide_left);
            }
            catch (Exception e)
            {
            }
        }

        public static void CloseActivityToDown(this Activity activity)
        {
            try
            {
                activity.Finish();

                activity.OverridePendingTransition(Garmero.Droid.Resource.Animation.anim_slide_up, Garmero.Droid.Resource.Animation.anim_slide_down);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The action runs on the main thread with the activity of type T once that activity is
        /// open and has posted; it is queued on a background task, so this returns immediately.
        /// </summary>
        public static void RunAfterPosted<T>(Action<T> action)
        {
            Task.Run(async () =>
                     {
                         try
                         {
                             // Polls every 200 ms with no upper bound until an activity of type T
                             // is reported as opened.
                             while (!BaseCompatActivity.IsActivityOpened<T>())
                             {
                                 await Task.Delay(200);
                             }

                             // The match uses the exact runtime type, so a subclass of T is not
                             // picked up here.
                             var activity = BaseCompatActivity.OpenedActivities.FirstOrDefault(openedActivity => openedActivity.GetType() == typeof(T));

                             // An activity that has already posted gets the action at once on the
                             // main thread; waiting for AfterPosted would never fire for it.
                             if (activity == null || activity.Posted)
                             {
                                 await GarmeroMainThread.InvokeOnMainThreadAsync(() => { action(activity.Cast<T>()); });

                                 return;
                             }

                             // Otherwise the action waits for the AfterPosted event and then runs
                             // 500 ms later.
                             activity.AfterPosted += () =>
                                                     {
                                                         GarmeroMainThread.RunAfter(() => { action(activity.Cast<T>()); }, TimeSpan.FromMilliseconds(500));
                                                     };
                         }
                         catch (Exception e)
                         {
                             // On any failure the error is reported and the action still runs,
                             // with default(T), so the caller is always called back.
                             MobileAlertManager.Alert(e, "ActivityUtils.RunAfterPosted");
                             action(default);
                         }
                     });
        }

        public static void StartActivity(Type type) => StartActivity(type, null);

        public static void StartActivity(Android.Content.Intent intent) => GarmeroAndroid.CurrentActivity.StartActivity(intent);

        public static void StartActivityForResult(Android.Content.Intent intent, int requestCode) => GarmeroAndroid.CurrentActivity.StartActivityForResult(intent, requestCode);

        public static void StartActivity(Type type, Bundle extras)
        {
            // The intent is built and launched from GarmeroAndroid.CurrentActivity, which must be
            // set when this runs.
            var intent = new Android.Content.Intent(GarmeroAndroid.CurrentActivity, type);

            if (extras != null)
            {
                intent.PutExtras(extras);
            }

            StartActivity(intent);
        }

        public static async Task<T> StartActivity<T>() where T : Object
        {
            StartActivity(typeof(T));

            var instance = BaseCompatActivity.GetOpenedActivity<T>();

            // The returned task completes only after BaseCompatActivity reports an opened instance
            // of T; there is no timeout.
            while (instance == null)
            {
                await Task.Delay(200);

                instance = BaseCompatActivity.GetOpenedActivity<T>();
            }

            return instance;
        }

        public static async Task<T> StartActivityForResult<T>() where T : Object
        {
            // This goes through StartActivityForResult(Type), which launches from the navigation
            // activity rather than from the current activity.
            StartActivityForResult(typeof(T));

            var instance = BaseCompatActivity.GetOpenedActivity<T>();

            while (instance == null)
            {
                await Task.Delay(200);

                instance = BaseCompatActivity.GetOpenedActivity<T>();
            }

            return instance;
        }

        public static async Task<T> StartActivity<T>(Bundle extras) where T : Object
        {
            StartActivity(typeof(T), extras);

            var instance = BaseCompatActivity.GetOpenedActivity<T>();

            while (instance == null)
            {
                await Task.Delay(200);

                instance = BaseCompatActivity.GetOpenedActivity<T>();
            }

            return instance;
        }

        public static async Task<T> StartActivityForResult<T>(Bundle extra) where T : Object
        {
            StartActivityForResult(typeof(T), extra);

            var instance = BaseCompatActivity.GetOpenedActivity<T>();

            while (instance == null)
            {
                await Task.Delay(200);

                instance = BaseCompatActivity.GetOpenedActivity<T>();
            }

            return instance;
        }

        public static void StartActivityForResult(Type type) => StartActivityForResult(type, null);

        /// <summary>
        /// Unlike StartActivity(Type, Bundle), this launches from
        /// GarmeroAndroid.NavigationActivityOrDefault, so results come back to that activity.
        /// </summary>
        public static void StartActivityForResult(Type type, Bundle extras) => StartActivityForResult(GarmeroAndroid.NavigationActivityOrDefault, type, extras);

        public static void StartActivityForResult(this Activity activity, Type type, Bundle extras)
        {
            var intent = new Android.Content.Intent(activity, type);

            if (extras != null)
            {
                intent.PutExtras(extras);
            }

            // The request code is always 0, so the receiving OnActivityResult cannot tell these
            // launches apart by code.
            activity.StartActivityForResult(intent, 0);
        }

        /// <summary>
        /// An activity that is null or already finishing counts as inactive.
        /// </summary>
        public static bool IsActive(this Activity activity) => activity.IsNotNull() && !activity.IsFinishing;

        public static void SetResultModelOk(this Activity activity, object model) => SetResultOk(activity, BundleUtils.CreateModel(model));

        public static void SetResultOk(this Activity activity, Bundle extras = null) => SetResult(activity, Result.Ok, extras);

        public static void SetResult(this Activity activity, Result result, Bundle extras)
        {
            // An intent is sent even when extras is null, so the caller's result handler receives
            // an empty intent rather than none.
            var intent = new Android.Content.Intent();

            if (extras.IsNotNull())
            {
                intent.PutExtras(extras);
            }

            activity.SetResult(result, intent);
        }

        /// <summary>
        /// FLAG_SECURE blocks screenshots and hides the window's content in the recent-apps
        /// preview.
        /// </summary>
        public static void BlockScreenshot(this Activity activity) => activity.Window.SetFlags(WindowManagerFlags.Secure, WindowManagerFlags.Secure);

        public static void FinishWithResult(this Activity activity, Result result, Bundle extras = null)
        {
            // The result is set before Finish because a result set after finishing is not
            // delivered to the caller.
            SetResult(activity, result, extras);
            activity.Finish();
        }
    }
}
