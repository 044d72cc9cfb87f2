/*
 * Acts as the Android application object: it wires up platform services and managers at startup
 * and then tracks which activity is in the foreground. OnCreate registers service implementations,
 * initializes shared managers, installs a global exception handler and subscribes this object to
 * every activity lifecycle event. The lifecycle callbacks keep CrossCurrentActivity pointed at the
 * latest created, started or resumed activity, and the static CurrentActivity,
 * NavigationActivityOrDefault and Context properties read from it, falling back when an activity
 * is no longer active. Crashes are saved as a pending alert by the exception handler and sent by
 * MobileAlertManager on the next OnCreate. ForceLogout and ClearUserData end the session and
 * reopen the login screen.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

using static Garmero.Core.ApiUserActions;
using Android.Content.PM;
using Garmero.Core;
using Plugin.CurrentActivity;
using AndroidX.AppCompat.App;
using AndroidX.Lifecycle;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Managers;

namespace Garmero.Droid
{
    [Application(Debuggable = false, Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class GarmeroAndroid : Application, IActivityLifecycleCallbacks
    {
        #region [PROPERTIES]

        public static NavigationActivity NavigationActivityInstance { get; set; }

        /// <summary>
        /// Prefers the stored navigation activity while ActivityUtils reports it active; otherwise
        /// it falls back to CurrentActivity.
        /// </summary>
        public static Activity NavigationActivityOrDefault => ActivityUtils.IsActive(NavigationActivityInstance) ? NavigationActivityInstance as Activity : CurrentActivity;

        /// <summary>
        /// Falls back to the application-wide context when no current activity is active, so
        /// callers always get a context object.
        /// </summary>
        public static Context Context => ActivityUtils.IsActive(CurrentActivity) ? CurrentActivity : Application.Context;

        /// <summary>
        /// Checks three sources in order: the plugin's tracked activity, then
        /// BaseCompatActivity.CurrentActivity, each only if active. The last fallback,
        /// NavigationActivityInstance, is returned without an activity check and may be null.
        /// </summary>
        public static Activity CurrentActivity => ActivityUtils.IsActive(CrossCurrentActivity.Current.Activity) ? CrossCurrentActivity.Current.Activity : ActivityUtils.IsActive(BaseCompatActivity.CurrentActivity) ? BaseCompatActivity.CurrentActivity : NavigationActivityInstance;

        #endregion [PROPERTIES]

        /// <summary>
        /// Initialize the class that extends the Application class
        /// </summary>
        public GarmeroAndroid(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        #region Application Events
        /// <summary>
        /// Default method executed when creating the application
        /// </summary>
        public override void OnCreate()
        {
            base.OnCreate();

            // Registration runs before every initialization call below, so the services are
            // already in place for any of them that resolve through ServiceLocator.
            LocateServices();
            App.Init();
            Connection.ConnectedOnSandbox = AppSharedSettings.ConnectedOnSandbox;
            // The handler only saves a pending alert; SendPendingAlert further down sends whatever
            // an earlier crash stored.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledException);
            ApiGenericRequest.OnUnauthorizedResponse = ResponseValidator.OnUnauthorizedResponse;
            SegmentManager.Initialize();
            IntercomUtils.Initialize();

            // Subscribes this object's lifecycle methods, which keep CrossCurrentActivity updated
            // for the static properties above.
            RegisterActivityLifecycleCallbacks(this);
            CrossCurrentActivity.Current.Init(this);

            AppCompatDelegate.CompatVectorFromResourcesEnabled = true;

            InstallReferrerManager.TrackInstallIfNecessary(this);

            MobileAlertManager.SendPendingAlert();
            MobileAlertManager.TrackAction(tag: "GarmeroAndroid", text: "OnCreate");
        }

        public override void OnTerminate()
        {
            base.OnTerminate();

            UnregisterActivityLifecycleCallbacks(this);
        }

        #region LifecycleCallback

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            // The tracked activity is set here, on start and on resume, but never cleared on pause
            // or destroy. This is why the properties check ActivityUtils.IsActive before using it.
            CrossCurrentActivity.Current.Activity = activity;

            AppTracker.ScreenTrack(activity.GetType().Name);

            MobileAlertManager.TrackAction(tag: "ActivityCreated",
                                           text: activity.GetType().Name);
        }

        public void OnActivityResumed(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;

            MobileAlertManager.TrackAction(tag: "ActivityResumed",
                                           text: activity.GetType().Name);
        }

        public void OnActivityStarted(Activity activity)
        {
            // Setting it on start as well keeps the tracked activity current before
            // OnActivityResumed runs.
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityPaused(Activity activity)
        {
            MobileAlertManager.TrackAction(tag: "ActivityPaused", 
                                           text: activity.GetType().Name);
        }

        public void OnActivityStopped(Activity activity)
        {
        }

        public void OnActivityDestroyed(Activity activity)
        {
            MobileAlertManager.TrackAction(tag: "ActivityDestroyed", 
                                           text: activity.GetType().Name);
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }

        #endregion LifecycleCallback

        private void LocateServices()
        {
            ServiceLocator.Instance.Register<IUserSettings, UserSettings>();
            ServiceLocator.Instance.Register<IPhoneUtils, PhoneUtils>();
            ServiceLocator.Instance.Register<IFirebaseUtils, FirebaseUtils>();
            ServiceLocator.Instance.Register<IFirebaseUtils, FirebaseUtils>();
            ServiceLocator.Instance.Register<IIntercomUtils, IntercomImpl>();
            ServiceLocator.Instance.Register<IClearSaleUtils, ClearSaleImpl>();
            ServiceLocator.Instance.Register<ICrashlyticsUtils, CrashlyticsImpl>();
        }

        private void UnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            try
            {
                // The screen name combines the activity and fragment names. For example, an active
                // activity named NavigationActivity with fragment HomeFragment gives
                // "NavigationActivity - HomeFragment". The fragment always comes from
                // NavigationActivityInstance, even when another activity is current. If that
                // instance or its fragment is null, the suffix is " - Fragment Null".
                Exception te = (Exception)args.ExceptionObject;
                string screenName;

                if (CurrentActivity.IsNotNull())
                {
                    screenName = CurrentActivity.GetType().Name;

                    if (NavigationActivityInstance.IsNotNull() &&
                        NavigationActivityInstance.CurrentFragment.IsNotNull())
                    {
                        screenName += " - " + NavigationActivityInstance.CurrentFragment.GetType().Name;
                    }
                    else
                    {
                        screenName += " - Fragment Null";
                    }
                }
                else
                {
                    screenName = "Sem Activity";
                }

                MobileAlertManager.SavePendingAlert(location: screenName, exceptionMessage: te.Message, stacktrace: te.StackTrace);
            }
            catch (Exception ex)
            {
                // Catching here keeps a failure while building or saving the alert from escaping
                // the crash handler itself.
                CrashlyticsUtils.RecordException(ex);
            }
        }

        #endregion Application Events

        public static void ForceLogout()
        {
            MobileAlertManager.TrackAction("GarmeroAndroid", "ForceLogout");

            // Logout runs on the thread pool and is not awaited, so the UI teardown below proceeds
            // without waiting for it.
            Task.Run(Logout);

            ActionUtils.Try(() =>
            {
                // Closes the open activities and wipes the stored user and Intercom session before
                // the login screen is launched. The block runs through ActionUtils.Try with the
                // argument 300.
                BaseCompatActivity.CloseAllActivitis();

                ClearUserData();

                Intent intencao = new Intent(Application.Context, typeof(Views.Authentication.Login.Activities.LoginActivity));

                // Android requires NewTask when an activity is started from the application
                // context rather than from an activity.
                intencao.AddFlags(ActivityFlags.NewTask);

                Application.Context.StartActivity(intencao);
            }, 300);
        }

        public static void ClearUserData()
        {
            // Removes the saved current user and logs out of Intercom. ForceLogout calls this
            // after closing the activities.
            AppSharedSettings.ClearCurrentUser();

            IntercomUtils.Logout();
        }

        public static void CloseApp()
        {
            // Ends the whole process with exit status 0 instead of finishing individual
            // activities.
            Java.Lang.JavaSystem.Exit(0);
        }
    }
}
