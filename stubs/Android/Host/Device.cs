// Part of the Android stand-in (the device itself: Mono.Android's activity manager and window
// manager): boots the app, keeps the activity stack, shows dialogs/toasts/snackbars on top, prints
// the screen and acts on views by their id names; with Fingerprint set it has a fingerprint reader
// (one enrolled finger, a screen lock set) that "finger" / "finger other" touch.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
    /// <summary>
    /// The device the host plays. Boot the app, then drive it by id names (the names of
    /// Garmero.Droid.Resource.Id constants) and print the screen:
    /// <code>
    /// Device.Boot(typeof(GarmeroAndroid).Assembly);
    /// Console.Write(Device.Screen());
    /// Device.Type("emailText", "a@b.c"); Device.Click("loginButton"); Device.Back();
    /// </code>
    /// Every action runs on the main loop and pumps it until idle afterwards.
    /// Pseudo ids: "dialog_positive", "dialog_negative", "dialog_neutral" (buttons of an
    /// AlertDialog built with AlertDialog.Builder), "snackbar_action" (a snackbar's action button),
    /// "home" (the toolbar's up button, for Menu).
    /// </summary>
    public static class Device
    {
        public enum ActivityState
        {
            None,
            Created,
            PostCreated,
            Started,
            Restarted,
            Resumed,
            PostResumed,
            Paused,
            Stopped,
            Destroyed,
            NewIntent,
        }

        public const int DialogPositiveId = 0x01020019;
        public const int DialogNegativeId = 0x0102001a;
        public const int DialogNeutralId = 0x0102001b;
        public const int SnackbarActionId = 0x7f0f_fff1;
        public const int HomeId = 0x0102002c;

        private static readonly Dictionary<string, int> pseudoIds = new Dictionary<string, int>
        {
            ["dialog_positive"] = DialogPositiveId,
            ["dialog_negative"] = DialogNegativeId,
            ["dialog_neutral"] = DialogNeutralId,
            ["snackbar_action"] = SnackbarActionId,
            ["home"] = HomeId,
        };

        private static readonly List<Activity> stack = new List<Activity>();
        private static readonly List<Dialog> dialogs = new List<Dialog>();
        private static readonly List<Toast> toasts = new List<Toast>();
        private static readonly List<IOverlay> overlays = new List<IOverlay>();
        private static readonly HashSet<IOverlay> timed = new HashSet<IOverlay>();
        private static readonly Dictionary<Activity, (int RequestCode, object Requester)> requests = new Dictionary<Activity, (int, object)>();
        private static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> receivers = new List<(BroadcastReceiver, IntentFilter, Context)>();
        private static readonly List<(Activity Caller, int RequestCode, object Requester, Intent Intent)> picks = new List<(Activity, int, object, Intent)>();

        /// <summary>Something drawn above the activity (a snackbar): its root view and how it prints.</summary>
        public interface IOverlay
        {
            View OverlayView { get; }

            /// <summary>How long a timed bar shows once seen (null: it stays until dismissed); then it is dismissed (Expire).</summary>
            TimeSpan? Length { get; }

            void Expire();

            string Describe();
        }

        public static Application Application { get; private set; }

        public static MainLoop Loop => MainLoop.Instance;

        /// <summary>Activities, bottom first.</summary>
        public static IReadOnlyList<Activity> Activities => stack.ToList();

        /// <summary>The activity on top (not finishing), or null when the app is closed.</summary>
        public static Activity CurrentActivity => stack.LastOrDefault(a => !a.IsFinishing) ?? stack.LastOrDefault();

        public static IReadOnlyList<Dialog> Dialogs => dialogs.ToList();

        public static IReadOnlyList<Toast> Toasts => toasts.ToList();

        /// <summary>Intents no activity of the app handles (browser, share, dial…); they are refused.</summary>
        public static List<Intent> ExternalIntents { get; } = new List<Intent>();

        /// <summary>Services started by the app (nothing runs them beyond OnCreate/OnStartCommand).</summary>
        public static List<Service> Services { get; } = new List<Service>();

        /// <summary>Whether runtime permission requests are granted. Default: denied (the plain device has no camera, phone or location).</summary>
        public static bool GrantPermissions { get; set; }

        public static bool PermissionGranted(string permission) => GrantPermissions;

        /// <summary>Whether the device has a fingerprint reader with one enrolled finger and a screen lock set (the start's --fingerprint). Default: none.</summary>
        public static bool Fingerprint { get; set; }

        /// <summary>The authentication waiting on the reader (set by FingerprintManagerCompat/BiometricPrompt): a touch with the enrolled finger (true) or another (false); it answers false once it no longer waits.</summary>
        public static Func<bool, bool> FingerPrompt { get; set; }

        /// <summary>A finger touches the reader: the enrolled one, or another finger.</summary>
        public static void Finger(bool enrolled)
        {
            Act(() =>
            {
                if (FingerPrompt == null || !FingerPrompt(enrolled))
                {
                    throw new HostException("No fingerprint prompt is waiting.");
                }
            });
        }

        /// <summary>Where the device is (latitude, longitude), as an emulator's location setting; null (the default): no location. Its GPS provider and Essentials' Geolocation answer it.</summary>
        public static (double Latitude, double Longitude)? Location
        {
            get => Xamarin.Essentials.Geolocation.DeviceLocation;
            set => Xamarin.Essentials.Geolocation.DeviceLocation = value;
        }

        /// <summary>Errors the app's code threw on the main loop.</summary>
        public static IReadOnlyList<Exception> Errors
        {
            get
            {
                lock (Loop.Errors)
                {
                    return Loop.Errors.ToList();
                }
            }
        }

        public static ActivityState ActivityStateOf(Activity activity) => activity.State;

        internal static AndroidX.Lifecycle.Lifecycle.State ToLifecycle(ActivityState state)
        {
            switch (state)
            {
                case ActivityState.Created:
                case ActivityState.PostCreated:
                case ActivityState.Stopped:
                    return AndroidX.Lifecycle.Lifecycle.State.Created;
                case ActivityState.Started:
                case ActivityState.Paused:
                    return AndroidX.Lifecycle.Lifecycle.State.Started;
                case ActivityState.Resumed:
                case ActivityState.PostResumed:
                    return AndroidX.Lifecycle.Lifecycle.State.Resumed;
                case ActivityState.Destroyed:
                    return AndroidX.Lifecycle.Lifecycle.State.Destroyed;
                default:
                    return AndroidX.Lifecycle.Lifecycle.State.Initialized;
            }
        }

        /// <summary>Boots the app in <paramref name="appAssembly"/>: creates its [Application] class and opens the launcher activity.</summary>
        public static void Boot(Assembly appAssembly)
        {
            var types = SafeTypes(appAssembly);
            var applicationType = types.FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null)
                ?? types.FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && !t.IsAbstract);
            Boot(appAssembly, applicationType);
        }

        public static void Boot(Type applicationType)
        {
            Boot(applicationType.Assembly, applicationType);
        }

        /// <summary>
        /// Forgets the app's screens (activities, dialogs, overlays, toasts, queued posts) and, with
        /// <paramref name="clearStorage"/>, its stored state (SharedPreferences, errors, external
        /// intents, services). Boot forgets the screens itself; tests that boot again call Reset(true)
        /// for a fresh device. The device is one per process: tests using it must not run in parallel.
        /// </summary>
        public static void Reset(bool clearStorage = true)
        {
            // As when the process is killed: its activities and fragments end without running any
            // callback of theirs, so work still going on a pool thread (a loop that checks IsAdded
            // or IsDestroyed before posting) finds them ended and posts no more.
            foreach (var activity in stack)
            {
                foreach (var fragment in activity.HostFragments().ToList())
                {
                    fragment.State = ActivityState.None;
                    fragment.Activity = null;
                }
                activity.State = ActivityState.Destroyed;
            }
            stack.Clear();
            dialogs.Clear();
            toasts.Clear();
            overlays.Clear();
            timed.Clear();
            requests.Clear();
            receivers.Clear();
            picks.Clear();
            FingerPrompt = null;
            Loop.Remove(null);
            if (clearStorage)
            {
                Fingerprint = false;
                Java.Security.KeyStore.Entries.Clear();
                SharedPreferences.ClearAll();
                ExternalIntents.Clear();
                Documents.Clear();
                Services.Clear();
                Location = null;
                (Application?.GetSystemService(Context.NotificationService) as NotificationManager)?.Posted.Clear();
                TakeErrors();
            }
        }

        private static void Boot(Assembly appAssembly, Type applicationType)
        {
            Reset(false);
            AppResources.AppAssembly = appAssembly;
            var loop = Loop;
            loop.Run(() =>
            {
                Application app;
                if (applicationType == null)
                {
                    app = new Application();
                }
                else
                {
                    var ctor = applicationType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(Android.Runtime.JniHandleOwnership) }, null);
                    app = ctor != null
                        ? (Application)ctor.Invoke(new object[] { IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer })
                        : (Application)Activator.CreateInstance(applicationType, true);
                }
                Application = app;
                Application.Context = app;
                app.OnCreate();
            });
            loop.Pump();
            var launcher = SafeTypes(appAssembly).FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            if (launcher == null)
            {
                throw new HostException("The app has no activity with MainLauncher = true.");
            }
            loop.Run(() =>
            {
                var intent = new Intent(Application, launcher);
                intent.SetAction(Intent.ActionMain);
                intent.AddCategory(Intent.CategoryLauncher);
                Launch(intent, null, -1, null);
            });
            loop.Pump();
        }

        private static Type[] SafeTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null).ToArray();
            }
        }

        public static void Pump()
        {
            Loop.Pump();
        }

        /// <summary>The activity type an intent names (by type, full class name, [Activity(Name)] or simple name), or null.</summary>
        public static Type FindActivityType(Intent intent)
        {
            var component = intent?.Component;
            if (component == null)
            {
                // An action sent to the app's own package goes to its activity whose [IntentFilter] names that action.
                return intent?.Package != AppResources.PackageName || AppResources.AppAssembly == null ? null
                    : SafeTypes(AppResources.AppAssembly).FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)));
            }
            if (component.Type != null)
            {
                return component.Type;
            }
            var name = component.ClassName;
            var type = Inflater.FindType(name);
            if (type != null && (typeof(Activity).IsAssignableFrom(type) || typeof(Service).IsAssignableFrom(type)))
            {
                return type;
            }
            var assembly = AppResources.AppAssembly;
            if (assembly == null)
            {
                return null;
            }
            var simple = name.Substring(name.LastIndexOf('.') + 1);
            return SafeTypes(assembly).FirstOrDefault(t => (typeof(Activity).IsAssignableFrom(t) || typeof(Service).IsAssignableFrom(t))
                && (string.Equals(t.GetCustomAttribute<ActivityAttribute>()?.Name, name, StringComparison.OrdinalIgnoreCase) || t.Name == simple));
        }

        /// <summary>Starts the activity the intent names (posted, as on the device). Implicit intents go to ExternalIntents and are refused.</summary>
        public static void StartActivity(Context from, Intent intent, int requestCode, Bundle options, object requester = null)
        {
            var type = FindActivityType(intent);
            if (type == null)
            {
                ExternalIntents.Add(intent);
                // A pick of a document started for a result waits, as the system's picker, for the user's file or back.
                if (requestCode >= 0 && from is Activity picking && IsPick(intent))
                {
                    picks.Add((picking, requestCode, requester, intent));
                    return;
                }
                // The system's settings screens (android.settings.…) are always there; nothing can be turned on in
                // them (no location…).
                bool settings = intent.Action?.StartsWith("android.settings.") == true;
                // An intent for no screen at all (a device service's own, as the sign-in's), for a photo or for a
                // settings screen, started for a result, comes back cancelled.
                if (requestCode >= 0 && (intent.Action == null && intent.Component == null || intent.Action == Android.Provider.MediaStore.ActionImageCapture || settings) && from is Activity waiting)
                {
                    Loop.Post(() => waiting.HostActivityResult(requestCode, Result.Canceled, null, requester));
                    return;
                }
                // The system's share chooser is always there too: it opens (listing no app) instead of failing.
                if (intent.Action == Intent.ActionChooser || settings)
                {
                    return;
                }
                throw new ActivityNotFoundException("No Activity found to handle " + intent);
            }
            if (typeof(Service).IsAssignableFrom(type))
            {
                StartService(from, intent);
                return;
            }
            var caller = from as Activity;
            Loop.Post(() => Launch(intent, caller, requestCode, requester));
        }

        /// <summary>What a pick intent asks for: the intent a chooser wraps, else itself.</summary>
        private static Intent PickTarget(Intent intent) =>
            intent.Action == Intent.ActionChooser ? intent.GetParcelableExtra(Intent.ExtraIntent) as Intent : intent;

        private static bool IsPick(Intent intent)
        {
            var target = PickTarget(intent);
            return target?.Action == Intent.ActionOpenDocument || target?.Action == Intent.ActionGetContent;
        }

        /// <summary>The newest open system picker, taken off the list as the user answers it.</summary>
        private static (Activity Caller, int RequestCode, object Requester, Intent Intent) TakePick()
        {
            var pick = picks[picks.Count - 1];
            picks.RemoveAt(picks.Count - 1);
            return pick;
        }

        /// <summary>
        /// The user picks the file at <paramref name="path"/> in the newest open system picker: its
        /// caller gets Result.Ok and a content Uri the content resolver opens (name, size, type, bytes).
        /// </summary>
        public static void PickFile(string path)
        {
            if (picks.Count == 0)
            {
                throw new HostException("No file picker is open.");
            }
            var full = System.IO.Path.GetFullPath(path);
            if (!System.IO.File.Exists(full))
            {
                throw new HostException("No file " + full + ".");
            }
            Act(() =>
            {
                var pick = TakePick();
                var uri = Android.Net.Uri.Parse("content://com.android.providers.downloads.documents/document/" + (Documents.Count + 1));
                Documents[uri.ToString()] = full;
                var data = new Intent();
                data.SetData(uri);
                pick.Caller.HostActivityResult(pick.RequestCode, Result.Ok, data, pick.Requester);
            });
        }

        /// <summary>The files the user picked, by the content Uri handed to the app.</summary>
        internal static Dictionary<string, string> Documents { get; } = new Dictionary<string, string>();

        private static void Launch(Intent intent, Activity caller, int requestCode, object requester)
        {
            var type = FindActivityType(intent);
            var flags = intent.Flags;
            if ((flags & ActivityFlags.ClearTask) != 0 && (flags & ActivityFlags.NewTask) != 0)
            {
                foreach (var old in stack.ToList())
                {
                    old.IsFinishing = true;
                }
            }
            else if ((flags & ActivityFlags.ClearTop) != 0)
            {
                var existing = stack.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
                if (existing != null)
                {
                    foreach (var above in stack.Skip(stack.IndexOf(existing) + 1).ToList())
                    {
                        above.IsFinishing = true;
                    }
                    if ((flags & ActivityFlags.SingleTop) != 0)
                    {
                        existing.Intent = intent;
                        Teardown();
                        existing.CallLifecycle(ActivityState.NewIntent, null);
                        return;
                    }
                    existing.IsFinishing = true;
                }
            }
            var previous = stack.LastOrDefault(a => !a.IsFinishing);
            if (previous != null && previous.State >= ActivityState.Resumed && previous.State <= ActivityState.PostResumed)
            {
                Move(previous, ActivityState.Paused);
            }
            var activity = (Activity)Activator.CreateInstance(type, true);
            activity.Intent = intent;
            if (requestCode >= 0 && caller != null)
            {
                activity.Caller = caller;
                activity.RequestCodeFromCaller = requestCode;
                requests[activity] = (requestCode, requester);
            }
            stack.Add(activity);
            Move(activity, ActivityState.Created);
            if (!activity.IsFinishing)
            {
                Move(activity, ActivityState.Started);
                activity.CallLifecycle(ActivityState.PostCreated, null);
                Move(activity, ActivityState.Resumed);
                activity.CallLifecycle(ActivityState.PostResumed, null);
                Loop.Post(() => CreateOptionsMenu(activity));
            }
            if (previous != null && !previous.IsFinishing && previous.State == ActivityState.Paused)
            {
                Move(previous, ActivityState.Stopped);
                if (IsNoHistory(previous))
                {
                    previous.IsFinishing = true;
                }
            }
            Teardown();
        }

        private static bool IsNoHistory(Activity activity)
        {
            return activity.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true
                || (activity.Intent != null && (activity.Intent.Flags & ActivityFlags.NoHistory) != 0);
        }

        private static void Move(Activity activity, ActivityState state)
        {
            activity.State = state;
            activity.CallLifecycle(state, null);
            activity.HostStateChanged(state);
        }

        /// <summary>Runs the application's activity lifecycle callbacks (called from the base Activity.OnXxx).</summary>
        internal static void NotifyLifecycle(Activity activity, ActivityState state, Bundle bundle)
        {
            var callbacks = Application?.Callbacks ?? Enumerable.Empty<Application.IActivityLifecycleCallbacks>();
            foreach (var c in callbacks)
            {
                switch (state)
                {
                    case ActivityState.Created:
                        c.OnActivityCreated(activity, bundle);
                        break;
                    case ActivityState.Started:
                        c.OnActivityStarted(activity);
                        break;
                    case ActivityState.Resumed:
                        c.OnActivityResumed(activity);
                        break;
                    case ActivityState.Paused:
                        c.OnActivityPaused(activity);
                        break;
                    case ActivityState.Stopped:
                        c.OnActivityStopped(activity);
                        break;
                    case ActivityState.Destroyed:
                        c.OnActivityDestroyed(activity);
                        break;
                }
            }
        }

        internal static void AttachContent(Activity activity)
        {
            activity.Window.DecorView.DispatchAttached();
        }

        internal static void Finish(Activity activity)
        {
            if (activity.IsFinishing)
            {
                return;
            }
            activity.IsFinishing = true;
            Loop.Post(Teardown);
        }

        internal static void FinishAll(Activity activity)
        {
            foreach (var other in stack.ToList())
            {
                other.IsFinishing = true;
            }
            Loop.Post(Teardown);
        }

        internal static bool MoveTaskToBack(Activity activity)
        {
            var top = CurrentActivity;
            if (top != null && top.State >= ActivityState.Resumed && top.State <= ActivityState.PostResumed)
            {
                Move(top, ActivityState.Paused);
                Move(top, ActivityState.Stopped);
            }
            return true;
        }

        internal static void Recreate(Activity activity)
        {
            Loop.Post(() =>
            {
                var index = stack.IndexOf(activity);
                if (index < 0)
                {
                    return;
                }
                var intent = activity.Intent;
                activity.IsFinishing = true;
                Destroy(activity);
                var fresh = (Activity)Activator.CreateInstance(activity.GetType(), true);
                fresh.Intent = intent;
                stack.Insert(index, fresh);
                Move(fresh, ActivityState.Created);
                Move(fresh, ActivityState.Started);
                Move(fresh, ActivityState.Resumed);
                Loop.Post(() => CreateOptionsMenu(fresh));
            });
        }

        /// <summary>Removes finishing activities: pauses/stops/destroys them, delivers results and resumes the new top.</summary>
        private static void Teardown()
        {
            var finishing = stack.Where(a => a.IsFinishing).ToList();
            if (finishing.Count == 0)
            {
                return;
            }
            foreach (var activity in finishing.AsEnumerable().Reverse())
            {
                if (activity.State >= ActivityState.Resumed && activity.State <= ActivityState.PostResumed)
                {
                    Move(activity, ActivityState.Paused);
                }
            }
            foreach (var activity in finishing.AsEnumerable().Reverse())
            {
                stack.Remove(activity);
                DeliverResult(activity);
            }
            var top = stack.LastOrDefault(a => !a.IsFinishing);
            if (top != null && top.State != ActivityState.Resumed && top.State != ActivityState.PostResumed)
            {
                if (top.State == ActivityState.Stopped)
                {
                    top.CallLifecycle(ActivityState.Restarted, null);
                    Move(top, ActivityState.Started);
                }
                Move(top, ActivityState.Resumed);
                top.CallLifecycle(ActivityState.PostResumed, null);
            }
            foreach (var activity in finishing)
            {
                Destroy(activity);
            }
        }

        private static void DeliverResult(Activity activity)
        {
            if (!requests.TryGetValue(activity, out var request))
            {
                return;
            }
            requests.Remove(activity);
            var caller = activity.Caller;
            if (caller != null && stack.Contains(caller))
            {
                caller.HostActivityResult(request.RequestCode, activity.ResultCode, activity.ResultData, request.Requester);
            }
        }

        private static void Destroy(Activity activity)
        {
            if (activity.State == ActivityState.Destroyed)
            {
                return;
            }
            if (activity.State >= ActivityState.Resumed && activity.State <= ActivityState.PostResumed)
            {
                Move(activity, ActivityState.Paused);
            }
            if (activity.State != ActivityState.Stopped && activity.State != ActivityState.Created && activity.State != ActivityState.None)
            {
                Move(activity, ActivityState.Stopped);
            }
            foreach (var dialog in dialogs.Where(d => d.Context == activity).ToList())
            {
                HideDialog(dialog);
            }
            foreach (var overlay in OverlaysOf(activity))
            {
                HideOverlay(overlay);
            }
            Move(activity, ActivityState.Destroyed);
            activity.Window.DecorView.DispatchDetached();
            stack.Remove(activity);
        }

        internal static void InvalidateOptionsMenu(Activity activity)
        {
            Loop.Remove(activity, "menu");
            Loop.Post(() => CreateOptionsMenu(activity), 0, activity, "menu");
        }

        private static void CreateOptionsMenu(Activity activity)
        {
            if (activity.State == ActivityState.Destroyed)
            {
                return;
            }
            var menu = new HostMenu();
            if (activity.OnCreateOptionsMenu(menu))
            {
                foreach (var fragment in activity.HostFragments().Where(f => f.HasOptionsMenu && f.MenuVisibility && f.IsAdded && !f.IsHidden).ToList())
                {
                    fragment.OnCreateOptionsMenu(menu, activity.MenuInflater);
                }
                activity.OnPrepareOptionsMenu(menu);
                activity.OptionsMenu = menu;
            }
            else
            {
                activity.OptionsMenu = null;
            }
        }

        internal static ComponentName StartService(Context from, Intent intent)
        {
            var type = FindActivityType(intent);
            if (type == null || !typeof(Service).IsAssignableFrom(type))
            {
                ExternalIntents.Add(intent);
                return null;
            }
            var service = Services.FirstOrDefault(s => s.GetType() == type);
            if (service == null)
            {
                service = (Service)Activator.CreateInstance(type, true);
                Services.Add(service);
                service.OnCreate();
            }
            service.OnStartCommand(intent, 0, Services.Count);
            return new ComponentName(from, type);
        }

        internal static void StopService(Service service)
        {
            if (Services.Remove(service))
            {
                service.OnDestroy();
            }
        }

        internal static void RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter)
        {
            receivers.Add((receiver, filter, context));
        }

        internal static void UnregisterReceiver(BroadcastReceiver receiver)
        {
            receivers.RemoveAll(r => r.Receiver == receiver);
        }

        /// <summary>
        /// A push message handed over as the platform does: the app's receivers declared for the
        /// push action get it as an intent with <paramref name="data"/> as extras, and its
        /// messaging service gets it in OnMessageReceived.
        /// </summary>
        public static void Push(IDictionary<string, string> data)
        {
            Act(() =>
            {
                var intent = new Intent("com.google.android.c2dm.intent.RECEIVE");
                foreach (var pair in data)
                {
                    intent.PutExtra(pair.Key, pair.Value);
                }
                foreach (var type in SafeTypes(AppResources.AppAssembly).Where(t => !t.IsAbstract))
                {
                    if (typeof(BroadcastReceiver).IsAssignableFrom(type) && type.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)))
                    {
                        ((BroadcastReceiver)Activator.CreateInstance(type)).OnReceive(Application, intent);
                    }
                    else if (typeof(Firebase.Messaging.FirebaseMessagingService).IsAssignableFrom(type))
                    {
                        ((Firebase.Messaging.FirebaseMessagingService)Activator.CreateInstance(type)).OnMessageReceived(new Firebase.Messaging.RemoteMessage(data));
                    }
                }
            });
        }

        /// <summary>The notifications the app posted and the user has not opened, newest last.</summary>
        public static IReadOnlyList<Notification> Notifications =>
            ((NotificationManager)Application.GetSystemService(Context.NotificationService)).Posted.Values.ToList();

        /// <summary>A tap on a posted notification: it is removed and its content intent sent.</summary>
        public static void OpenNotification(int index)
        {
            var manager = (NotificationManager)Application.GetSystemService(Context.NotificationService);
            var posted = manager.Posted.ToList();
            if (index < 0 || index >= posted.Count)
            {
                throw new HostException("There are " + posted.Count + " notifications.");
            }
            manager.Posted.Remove(posted[index].Key);
            Act(() => posted[index].Value.ContentIntent?.Send());
        }

        internal static void SendBroadcast(Context from, Intent intent)
        {
            foreach (var entry in receivers.Where(r => r.Filter == null || r.Filter.HasAction(intent.Action)).ToList())
            {
                Loop.Post(() => entry.Receiver.OnReceive(entry.Context, intent));
            }
        }

        internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode, object requester = null)
        {
            var results = permissions.Select(p => PermissionGranted(p) ? Permission.Granted : Permission.Denied).ToArray();
            Loop.Post(() => activity.HostRequestPermissionsResult(requestCode, permissions, results, requester));
        }

        internal static void ShowDialog(Dialog dialog)
        {
            if (!dialogs.Contains(dialog))
            {
                dialogs.Add(dialog);
            }
            dialog.Window.DecorView.DispatchAttached();
        }

        internal static void HideDialog(Dialog dialog)
        {
            if (dialogs.Remove(dialog))
            {
                dialog.Window.DecorView.DispatchDetached();
            }
        }

        public static int DialogButtonId(int which)
        {
            switch (which)
            {
                case DialogInterface.ButtonPositive:
                    return DialogPositiveId;
                case DialogInterface.ButtonNegative:
                    return DialogNegativeId;
                default:
                    return DialogNeutralId;
            }
        }

        internal static void ShowToast(Toast toast)
        {
            if (!toasts.Contains(toast))
            {
                toasts.Add(toast);
            }
        }

        internal static void HideToast(Toast toast)
        {
            toasts.Remove(toast);
        }

        /// <summary>Shows an overlay (a snackbar) above the screen until HideOverlay.</summary>
        public static void ShowOverlay(IOverlay overlay)
        {
            if (!overlays.Contains(overlay))
            {
                overlays.Add(overlay);
                overlay.OverlayView?.DispatchAttached();
            }
        }

        public static void HideOverlay(IOverlay overlay)
        {
            if (overlays.Remove(overlay))
            {
                timed.Remove(overlay);
                Loop.Remove(overlay);
                overlay.OverlayView?.DispatchDetached();
            }
        }

        public static bool IsOverlayShown(IOverlay overlay) => overlays.Contains(overlay);

        /// <summary>The overlays drawn in an activity's window (their view's context), oldest first.</summary>
        private static List<IOverlay> OverlaysOf(Activity activity)
        {
            return overlays.Where(o => o.OverlayView?.Context == activity).ToList();
        }

        /// <summary>The layers the user sees, top first: overlays, dialogs (last shown first), the current activity.</summary>
        private static IEnumerable<View> Layers()
        {
            foreach (var overlay in OverlaysOf(CurrentActivity).AsEnumerable().Reverse())
            {
                if (overlay.OverlayView != null)
                {
                    yield return overlay.OverlayView;
                }
            }
            foreach (var dialog in dialogs.AsEnumerable().Reverse())
            {
                yield return dialog.Window.DecorView;
            }
            var activity = CurrentActivity;
            if (activity != null)
            {
                yield return activity.Window.DecorView;
            }
        }

        /// <summary>The resource id of an id name (Resource.Id.NAME, or a pseudo id).</summary>
        public static int IdOf(string name)
        {
            if (pseudoIds.TryGetValue(name, out var pseudo))
            {
                return pseudo;
            }
            // A menu item the app adds with a plain number as its id (an enum value) is named by that number.
            if (int.TryParse(name, out var number))
            {
                return number;
            }
            var id = AppResources.IdOf("Id", name);
            if (id == 0)
            {
                throw new HostException("No id named " + name + " in Resource.Id.");
            }
            return id;
        }

        public static string NameOf(int id)
        {
            var pseudo = pseudoIds.FirstOrDefault(p => p.Value == id);
            if (pseudo.Key != null)
            {
                return pseudo.Key;
            }
            return AppResources.NameOf("Id", id);
        }

        private static bool Visible(View view)
        {
            for (var v = view; v != null; v = v.Parent as View)
            {
                if (v.Visibility != ViewStates.Visible)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>The first visible view with this id name, top layer first; null if none.</summary>
        public static View Find(string idName)
        {
            // OUTER/INNER: the view INNER inside the view OUTER (a field's own part, as company_type_text/selectLayout).
            int slash = idName.IndexOf('/');
            if (slash > 0)
            {
                var inner = IdOf(idName.Substring(slash + 1));
                return Find(idName.Substring(0, slash))?.Descendants().FirstOrDefault(v => v.Id == inner && Visible(v));
            }
            // ID#N: the Nth (from 1) visible view with that id, top layer first (rows built with the same ids, as a filter's spinnerLayout#2).
            int hash = idName.IndexOf('#');
            if (hash > 0 && int.TryParse(idName.Substring(hash + 1), out var nth))
            {
                var repeated = IdOf(idName.Substring(0, hash));
                return Layers().SelectMany(l => l.Descendants()).Where(v => v.Id == repeated && Visible(v)).ElementAtOrDefault(nth - 1);
            }
            // "dialog": the content of the topmost dialog, for rows without ids (item dialog N taps a sheet's option N).
            if (idName == "dialog")
            {
                return dialogs.Count == 0 ? null : (dialogs[dialogs.Count - 1].Window.DecorView as ViewGroup)?.GetChildAt(0);
            }
            var id = IdOf(idName);
            foreach (var layer in Layers())
            {
                var found = layer.Descendants().FirstOrDefault(v => v.Id == id && Visible(v));
                if (found != null)
                {
                    return found;
                }
            }
            // The action view of a toolbar item (a search field) is in the toolbar while the item shows
            // it: always, or once expanded when the item collapses it.
            foreach (var item in CurrentActivity?.OptionsMenu?.AllItems() ?? Enumerable.Empty<HostMenuItem>())
            {
                if (item.IsVisible && item.ActionView != null && (!item.ShowAsAction.HasFlag(ShowAsAction.CollapseActionView) || item.IsActionViewExpanded))
                {
                    var found = item.ActionView.Descendants().FirstOrDefault(v => v.Id == id && Visible(v));
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        private static View Require(string idName)
        {
            var view = Find(idName);
            if (view == null)
            {
                throw new HostException("No visible view " + idName + " on the screen.");
            }
            return view;
        }

        private static T Inner<T>(View view) where T : View
        {
            return view as T ?? view.Descendants().OfType<T>().FirstOrDefault(Visible) ?? throw new HostException(NameOf(view.Id) + " is a " + view.GetType().Name + ", not a " + typeof(T).Name + ".");
        }

        private static void Act(Action action)
        {
            toasts.Clear();
            // A timed bar's time runs once the user has seen it on the screen: its dismissal is then
            // posted, delayed by its length, on the main loop's clock.
            foreach (var overlay in OverlaysOf(CurrentActivity).Where(o => o.Length.HasValue && timed.Add(o)))
            {
                Loop.Post(overlay.Expire, (long)overlay.Length.Value.TotalMilliseconds, overlay);
            }
            Loop.Run(action);
            Loop.Run(() =>
            {
                foreach (var layer in Layers().ToList())
                {
                    layer.ScheduleLayout();
                }
            });
            Loop.Pump();
        }

        /// <summary>
        /// Types text into an edit text (or the first edit text inside the view): focus, the old text
        /// is deleted, then each character is typed (one TextChanged per character, as a keyboard does).
        /// </summary>
        public static void Type(string idName, string text)
        {
            Act(() =>
            {
                var target = Require(idName);
                var search = target as AndroidX.AppCompat.Widget.SearchView ?? target.Descendants().OfType<AndroidX.AppCompat.Widget.SearchView>().FirstOrDefault();
                if (search != null)
                {
                    search.SetQuery(text, false);
                    return;
                }
                var edit = Inner<EditText>(target);
                if (!edit.Enabled)
                {
                    throw new HostException(idName + " is disabled.");
                }
                edit.RequestFocus();
                edit.HostType(text);
            });
        }

        /// <summary>Presses the IME action key (Done/Go/Next…) on an edit text.</summary>
        public static void Enter(string idName, Android.Views.InputMethods.ImeAction action = Android.Views.InputMethods.ImeAction.Done)
        {
            Act(() =>
            {
                var target = Require(idName);
                if (target is AndroidX.AppCompat.Widget.SearchView search)
                {
                    search.SetQuery(search.Query, true);
                    return;
                }
                Inner<TextView>(target).OnEditorAction(action);
            });
        }

        /// <summary>Taps a view (PerformClick).</summary>
        public static void Click(string idName)
        {
            Act(() =>
            {
                var view = Require(idName);
                if (!view.Enabled)
                {
                    throw new HostException(idName + " is disabled.");
                }
                view.PerformClick();
            });
        }

        /// <summary>Taps a check box, switch or radio button (or the first one inside the view).</summary>
        public static void Check(string idName)
        {
            Act(() =>
            {
                var button = Inner<CompoundButton>(Require(idName));
                if (!button.Enabled)
                {
                    throw new HostException(idName + " is disabled.");
                }
                button.PerformClick();
            });
        }

        /// <summary>Picks item <paramref name="position"/> of a spinner (or the first spinner inside the view).</summary>
        public static void Select(string idName, int position)
        {
            Act(() =>
            {
                var spinner = Inner<AbsSpinner>(Require(idName));
                if (position < 0 || position >= spinner.Count)
                {
                    throw new HostException(idName + " has " + spinner.Count + " items.");
                }
                spinner.SetSelection(position);
            });
        }

        /// <summary>Taps row <paramref name="position"/> of a list view or recycler view, or tab <paramref name="position"/> of a tab layout.</summary>
        public static void Item(string idName, int position)
        {
            Act(() =>
            {
                var view = Require(idName);
                switch (view)
                {
                    case AbsListView list:
                        var row = list.GetChildAt(position) ?? throw new HostException(idName + " has " + list.ChildCount + " rows.");
                        list.PerformItemClick(row, position, list.Adapter?.GetItemId(position) ?? position);
                        break;
                    case AndroidX.RecyclerView.Widget.RecyclerView recycler:
                        var item = recycler.GetChildAt(position) ?? throw new HostException(idName + " has " + recycler.ChildCount + " rows.");
                        item.PerformClick();
                        break;
                    case Google.Android.Material.Tabs.TabLayout tabs:
                        (tabs.GetTabAt(position) ?? throw new HostException(idName + " has " + tabs.TabCount + " tabs.")).Select();
                        break;
                    case AbsSpinner spinner:
                        spinner.SetSelection(position);
                        break;
                    default:
                        var inner = view.Descendants().FirstOrDefault(v => v is AbsListView || v is AndroidX.RecyclerView.Widget.RecyclerView);
                        if (inner is AbsListView innerList)
                        {
                            innerList.PerformItemClick(innerList.GetChildAt(position) ?? throw new HostException(idName + " has no row " + position + "."), position, position);
                        }
                        else if (inner != null)
                        {
                            (((ViewGroup)inner).GetChildAt(position) ?? throw new HostException(idName + " has no row " + position + ".")).PerformClick();
                        }
                        else
                        {
                            // A tap on a plain row reaches the clickable view inside it.
                            var child = ((ViewGroup)view).GetChildAt(position) ?? throw new HostException(idName + " has " + ((ViewGroup)view).ChildCount + " rows.");
                            (child.HasOnClickListeners ? child : child.Descendants().FirstOrDefault(v => v.HasOnClickListeners && Visible(v)) ?? child).PerformClick();
                        }
                        break;
                }
            });
        }

        /// <summary>
        /// Selects a menu item by id name: a navigation view's item (its listener), a toolbar's item,
        /// else the activity's options menu (item listener, OnOptionsItemSelected, then the fragments').
        /// </summary>
        public static void Menu(string idName)
        {
            Act(() =>
            {
                var id = IdOf(idName);
                var activity = CurrentActivity ?? throw new HostException("No activity.");
                foreach (var layer in Layers())
                {
                    foreach (var navigation in layer.Descendants().OfType<IMenuHost>())
                    {
                        if (navigation.SelectMenuItem(id))
                        {
                            return;
                        }
                    }
                }
                var item = activity.OptionsMenu?.FindItem(id) as HostMenuItem ?? new HostMenuItem(0, id, 0, idName);
                if (!item.IsVisible || !item.IsEnabled)
                {
                    throw new HostException("Menu item " + idName + " is not available.");
                }
                if (item.InvokeClickListener())
                {
                    return;
                }
                if (activity.OnMenuItemSelected(0, item))
                {
                    return;
                }
                foreach (var fragment in activity.HostFragments().Where(f => f.HasOptionsMenu && f.IsAdded && !f.IsHidden).ToList())
                {
                    if (fragment.OnOptionsItemSelected(item))
                    {
                        return;
                    }
                }
            });
        }

        /// <summary>The back key: the top dialog gets it first, else the current activity.</summary>
        public static void Back()
        {
            Act(() =>
            {
                // An open system picker is above the app: back closes it, cancelled.
                if (picks.Count > 0)
                {
                    var pick = TakePick();
                    pick.Caller.HostActivityResult(pick.RequestCode, Result.Canceled, null, pick.Requester);
                    return;
                }
                var dialog = dialogs.LastOrDefault();
                if (dialog != null)
                {
                    dialog.DispatchBack();
                    return;
                }
                var activity = CurrentActivity ?? throw new HostException("No activity.");
                activity.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, Keycode.Back));
            });
        }

        /// <summary>
        /// Runs one command line of the start program: "type ID TEXT", "click ID", "check ID",
        /// "select ID N", "item ID N", "menu ID", "enter ID", "back", "screen", "file PATH", "finger" (the enrolled
        /// finger on the reader), "finger other" (a finger not enrolled). Returns false for an
        /// unknown command. Host errors (no such view…) are thrown as HostException.
        /// </summary>
        public static bool Execute(string line)
        {
            var parts = (line ?? string.Empty).Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return false;
            }
            int Number(int index)
            {
                if (parts.Length <= index || !int.TryParse(parts[index], out var n))
                {
                    throw new HostException("Usage: " + parts[0] + " ID N");
                }
                return n;
            }
            string Id()
            {
                if (parts.Length < 2)
                {
                    throw new HostException("Usage: " + parts[0] + " ID");
                }
                return parts[1];
            }
            switch (parts[0].ToLowerInvariant())
            {
                case "type":
                    Type(Id(), parts.Length > 2 ? parts[2] : string.Empty);
                    return true;
                case "click":
                    Click(Id());
                    return true;
                case "check":
                    Check(Id());
                    return true;
                case "select":
                    Select(Id(), Number(2));
                    return true;
                case "item":
                    Item(Id(), Number(2));
                    return true;
                case "menu":
                    Menu(Id());
                    return true;
                case "enter":
                    Enter(Id());
                    return true;
                case "back":
                    Back();
                    return true;
                case "screen":
                    Pump();
                    return true;
                case "push":
                    // push KEY=VALUE … : a push message with that data (values without spaces).
                    Push(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(p => p.Split('=', 2))
                        .ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : string.Empty));
                    return true;
                case "notification":
                    OpenNotification(Number(1));
                    return true;
                case "file":
                    // file PATH: the path is the rest of the line (it may hold spaces).
                    Id();
                    PickFile(line.Trim().Substring(4).Trim());
                    return true;
                case "finger":
                    Finger(parts.Length < 2);
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>The errors the app's code threw since the last call, removed from the list.</summary>
        public static IReadOnlyList<Exception> TakeErrors()
        {
            lock (Loop.Errors)
            {
                var errors = Loop.Errors.ToList();
                Loop.Errors.Clear();
                return errors;
            }
        }

        /// <summary>
        /// The screen as text: the current activity's name, then each visible view (indented by depth:
        /// id name, type, text, state), then dialogs, snackbars and toasts on top.
        /// </summary>
        public static string Screen()
        {
            var text = new StringBuilder();
            var activity = CurrentActivity;
            text.Append("activity: ").Append(activity == null ? "(closed)" : activity.GetType().Name).Append('\n');
            if (activity != null)
            {
                DumpChildren(text, activity.Window.DecorView, 1);
                var menu = activity.OptionsMenu?.AllItems().Where(i => i.IsVisible).ToList();
                if (menu != null && menu.Count > 0)
                {
                    text.Append("menu:");
                    foreach (var item in menu)
                    {
                        text.Append(' ').Append(NameOf(item.ItemId) ?? item.ItemId.ToString()).Append(" \"").Append(item.Title).Append('"');
                    }
                    text.Append('\n');
                }
            }
            foreach (var dialog in dialogs)
            {
                text.Append("dialog: ").Append(dialog.GetType().Name).Append('\n');
                DumpChildren(text, dialog.Window.DecorView, 1);
            }
            foreach (var overlay in OverlaysOf(activity))
            {
                text.Append(overlay.Describe()).Append('\n');
            }
            foreach (var toast in toasts)
            {
                text.Append("toast: \"").Append(toast).Append("\"\n");
            }
            foreach (var pick in picks)
            {
                var target = PickTarget(pick.Intent);
                text.Append("picker: ").Append(target.Action).Append(' ').Append(target.Type ?? "*/*").Append(" (file PATH, or back)\n");
            }
            foreach (var notification in Application == null ? new List<Notification>() : Notifications)
            {
                text.Append("notification: \"").Append(notification.Title).Append("\" \"").Append(notification.Text).Append("\"\n");
            }
            return text.ToString();
        }

        private static void DumpChildren(StringBuilder text, View decor, int depth)
        {
            foreach (var child in ((ViewGroup)decor).Children)
            {
                DumpView(text, child, depth);
            }
        }

        private static void DumpView(StringBuilder text, View view, int depth)
        {
            if (view.Visibility != ViewStates.Visible)
            {
                return;
            }
            var line = Describe(view);
            if (line != null)
            {
                text.Append(' ', depth * 2).Append(line).Append('\n');
                depth++;
            }
            if (view is ViewGroup group)
            {
                foreach (var child in group.Children)
                {
                    DumpView(text, child, depth);
                }
            }
        }

        private static string Describe(View view)
        {
            var name = view.Id == View.NoId ? null : NameOf(view.Id);
            var body = new StringBuilder();
            if (view is TextView textView)
            {
                var value = textView.Text;
                if (textView.TransformationMethod is Android.Text.Method.PasswordTransformationMethod)
                {
                    value = new string('•', value.Length);
                }
                if (!string.IsNullOrEmpty(value))
                {
                    body.Append(" \"").Append(value.Replace("\n", "\\n")).Append('"');
                }
                else if (!string.IsNullOrEmpty(textView.Hint) && view is EditText)
                {
                    body.Append(" (").Append(textView.Hint).Append(')');
                }
                if (!string.IsNullOrEmpty(textView.Error))
                {
                    body.Append(" !").Append(textView.Error);
                }
            }
            if (view is CompoundButton compound)
            {
                body.Append(compound.Checked ? " [x]" : " [ ]");
            }
            if (view is IHostDescribed described)
            {
                var extra = described.HostDescription;
                if (!string.IsNullOrEmpty(extra))
                {
                    body.Append(' ').Append(extra);
                }
            }
            if (!view.Enabled)
            {
                body.Append(" (disabled)");
            }
            if (name == null && body.Length == 0)
            {
                return null;
            }
            return (name ?? "-") + " " + view.GetType().Name + body;
        }
    }

    /// <summary>An action the host was asked for cannot be done (no such view, disabled…); thrown to the caller.</summary>
    public class HostException : InvalidOperationException
    {
        public HostException(string message)
            : base(message)
        {
        }
    }

    /// <summary>A view that selects menu items itself (navigation views, toolbars).</summary>
    public interface IMenuHost
    {
        bool SelectMenuItem(int id);
    }

    /// <summary>A view that adds to its line of the screen dump (e.g. a tab layout's tabs, a text field's hint).</summary>
    public interface IHostDescribed
    {
        string HostDescription { get; }
    }
}
