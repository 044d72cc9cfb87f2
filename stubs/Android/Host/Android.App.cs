// Stands in for Mono.Android's Android.App: Activity and Application run their lifecycle through
// the host (Android.Host.Device); dialogs show on top of the screen the host prints; the system
// managers (download, keyguard, notification) keep what they are given and do nothing more; the
// keyguard reports a screen lock set when the device has its fingerprint reader (Device.Fingerprint).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Views
{
    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper()
        {
        }

        public ContextThemeWrapper(Context context, int themeResId)
            : base(context)
        {
            ThemeResId = themeResId;
        }

        protected ContextThemeWrapper(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public int ThemeResId { get; private set; }

        public virtual void SetTheme(int resid)
        {
            ThemeResId = resid;
        }
    }
}

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1,
    }

    public enum StartCommandResult
    {
        NotSticky = 2,
        Sticky = 1,
        RedeliverIntent = 3,
    }

    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2,
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 1073741824,
        NoCreate = 536870912,
        CancelCurrent = 268435456,
        UpdateCurrent = 134217728,
        Immutable = 67108864,
        Mutable = 33554432,
    }

    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5,
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }

        public string Label { get; set; }

        public string Icon { get; set; }

        public string Theme { get; set; }

        public string Name { get; set; }

        public bool Exported { get; set; }

        public bool NoHistory { get; set; }

        public LaunchMode LaunchMode { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }

        public SoftInput WindowSoftInputMode { get; set; }

        public string ParentActivity { get; set; }

        public string TaskAffinity { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Theme { get; set; }

        public bool Debuggable { get; set; }

        public string Label { get; set; }

        public string Icon { get; set; }

        public bool AllowBackup { get; set; }

        public string Name { get; set; }

        public bool LargeHeap { get; set; }

        public bool UsesCleartextTraffic { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }

        public string[] Categories { get; set; }

        public string DataScheme { get; set; }

        public string DataHost { get; set; }

        public string DataPath { get; set; }

        public string DataPathPrefix { get; set; }

        public string DataMimeType { get; set; }

        public string[] DataSchemes { get; set; }

        public string[] DataHosts { get; set; }

        public bool AutoVerify { get; set; }

        public int Priority { get; set; }

        public string Label { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }

        public bool Enabled { get; set; }

        public string Name { get; set; }

        public string Permission { get; set; }

        public bool DirectBootAware { get; set; }
    }

    public partial class Application : ContextWrapper
    {
        private readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();

        public Application()
        {
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>The application context, set by the host when it creates the application.</summary>
        public static Context Context { get; internal set; }

        internal IEnumerable<IActivityLifecycleCallbacks> Callbacks => callbacks.ToList();

        public virtual void OnCreate()
        {
        }

        public virtual void OnTerminate()
        {
        }

        public virtual void OnLowMemory()
        {
        }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            callbacks.Add(callback);
        }

        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            callbacks.Remove(callback);
        }

        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);

            void OnActivityDestroyed(Activity activity);

            void OnActivityPaused(Activity activity);

            void OnActivityResumed(Activity activity);

            void OnActivitySaveInstanceState(Activity activity, Bundle outState);

            void OnActivityStarted(Activity activity);

            void OnActivityStopped(Activity activity);
        }
    }

    public partial class Activity : ContextThemeWrapper
    {
        private Window window;
        private FragmentManager fragmentManager;

        public Activity()
        {
        }

        protected Activity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        internal Device.ActivityState State { get; set; }

        internal int RequestCodeFromCaller { get; set; } = -1;

        internal Activity Caller { get; set; }

        internal Result ResultCode { get; private set; } = Result.Canceled;

        internal Intent ResultData { get; private set; }

        internal HostMenu OptionsMenu { get; set; }

        public Intent Intent { get; set; }

        public Window Window => window ?? (window = new Window(this));

        public Application Application => Device.Application;

        public override Android.Views.LayoutInflater LayoutInflater => Android.Views.LayoutInflater.From(this);

        public virtual MenuInflater MenuInflater => new MenuInflater(this);

        public virtual ActionBar ActionBar { get; } = new ActionBar();

        public ComponentName CallingActivity => Caller == null || RequestCodeFromCaller < 0 ? null : new ComponentName(this, Caller.GetType());

        public View CurrentFocus => Window.CurrentFocus;

        public bool IsFinishing { get; internal set; }

        public bool IsDestroyed => State == Device.ActivityState.Destroyed;

        /// <summary>
        /// This is always false in this stub; on Android it is true while the activity is being
        /// destroyed for a configuration change such as a rotation.
        /// </summary>
        public bool IsChangingConfigurations => false;

        public FragmentManager FragmentManager => fragmentManager ?? (fragmentManager = new FragmentManager());

        public IWindowManager WindowManager => (IWindowManager)GetSystemService(WindowService);

        public ScreenOrientation RequestedOrientation { get; set; }

        public string Title { get; set; }

        public ComponentName ComponentName => new ComponentName(this, GetType());

        public string LocalClassName => GetType().Name;

        public void SetTitle(int titleId)
        {
            Title = GetString(titleId);
        }

        /// <summary>Tells the application's lifecycle callbacks (as the device does from the base call).</summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            Device.NotifyLifecycle(this, Device.ActivityState.Created, savedInstanceState);
        }

        public virtual void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            OnCreate(savedInstanceState);
        }

        protected virtual void OnStart()
        {
            Device.NotifyLifecycle(this, Device.ActivityState.Started, null);
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
            Device.NotifyLifecycle(this, Device.ActivityState.Resumed, null);
        }

        protected virtual void OnPostCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnPostResume()
        {
        }

        protected virtual void OnPause()
        {
            Device.NotifyLifecycle(this, Device.ActivityState.Paused, null);
        }

        protected virtual void OnStop()
        {
            Device.NotifyLifecycle(this, Device.ActivityState.Stopped, null);
        }

        protected virtual void OnDestroy()
        {
            Device.NotifyLifecycle(this, Device.ActivityState.Destroyed, null);
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState)
        {
        }

        protected virtual void OnUserLeaveHint()
        {
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual void OnAttachedToWindow()
        {
        }

        public virtual void OnWindowFocusChanged(bool hasFocus)
        {
        }

        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnPrepareOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public virtual bool OnMenuItemSelected(int featureId, IMenuItem item)
        {
            return OnOptionsItemSelected(item);
        }

        public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                OnBackPressed();
                return true;
            }
            return false;
        }

        public virtual bool OnKeyUp([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            return false;
        }

        /// <summary>
        /// Only key-down events reach OnKeyDown here, and key-up events return false without
        /// OnKeyUp being called; Android's activity also passes key-up events to OnKeyUp.
        /// </summary>
        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            return e.Action == KeyEventActions.Down && OnKeyDown(e.KeyCode, e);
        }

        public virtual bool DispatchTouchEvent(MotionEvent ev)
        {
            return Window.DecorView.DispatchTouchEvent(ev);
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        internal virtual void HostActivityResult(int requestCode, Result resultCode, Intent data, object requester)
        {
            OnActivityResult(requestCode, resultCode, data);
        }

        internal virtual void HostStateChanged(Device.ActivityState state)
        {
        }

        internal virtual IEnumerable<AndroidX.Fragment.App.Fragment> HostFragments() => Enumerable.Empty<AndroidX.Fragment.App.Fragment>();

        internal void HostRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults, object requester)
        {
            if (requester is AndroidX.Fragment.App.Fragment fragment)
            {
                fragment.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                return;
            }
            OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        internal void CallLifecycle(Device.ActivityState step, Bundle bundle)
        {
            switch (step)
            {
                case Device.ActivityState.Created:
                    OnCreate(bundle);
                    break;
                case Device.ActivityState.PostCreated:
                    OnPostCreate(bundle);
                    break;
                case Device.ActivityState.Started:
                    OnStart();
                    break;
                case Device.ActivityState.Restarted:
                    OnRestart();
                    break;
                case Device.ActivityState.Resumed:
                    OnResume();
                    break;
                case Device.ActivityState.PostResumed:
                    OnPostResume();
                    break;
                case Device.ActivityState.Paused:
                    OnPause();
                    break;
                case Device.ActivityState.Stopped:
                    OnStop();
                    break;
                case Device.ActivityState.Destroyed:
                    OnDestroy();
                    break;
                case Device.ActivityState.NewIntent:
                    OnNewIntent(Intent);
                    break;
            }
        }

        public virtual void SetContentView(int layoutResID)
        {
            Window.SetContentView(layoutResID);
            Device.AttachContent(this);
        }

        public virtual void SetContentView(View view)
        {
            Window.SetContentView(view);
            Device.AttachContent(this);
        }

        public virtual void SetContentView(View view, ViewGroup.LayoutParams @params)
        {
            view.LayoutParameters = @params;
            SetContentView(view);
        }

        public View FindViewById(int id)
        {
            return Window.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return Window.FindViewById<T>(id);
        }

        public virtual void Finish()
        {
            Device.Finish(this);
        }

        public void FinishAffinity()
        {
            Device.FinishAll(this);
        }

        public void FinishAndRemoveTask()
        {
            Device.FinishAll(this);
        }

        /// <summary>
        /// This does nothing in this stub; Android finishes the activity that this one started with
        /// that request code.
        /// </summary>
        public void FinishActivity(int requestCode)
        {
        }

        public void SetResult([GeneratedEnum] Result resultCode)
        {
            ResultCode = resultCode;
            ResultData = null;
        }

        public void SetResult([GeneratedEnum] Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            Device.StartActivity(this, intent, requestCode, null);
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode, Bundle options)
        {
            Device.StartActivity(this, intent, requestCode, options);
        }

        public void StartActivityForResult(Type activityType, int requestCode)
        {
            StartActivityForResult(new Intent(this, activityType), requestCode);
        }

        public void RunOnUiThread(Action action)
        {
            if (MainLoop.Instance.IsCurrent)
            {
                action();
            }
            else
            {
                MainLoop.Instance.Post(action);
            }
        }

        public void RunOnUiThread(Java.Lang.IRunnable action)
        {
            RunOnUiThread(action.Run);
        }

        /// <summary>
        /// This is ignored here; Android applies the given enter and exit animations to the
        /// transition.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim)
        {
        }

        public virtual void InvalidateOptionsMenu()
        {
            Device.InvalidateOptionsMenu(this);
        }

        public bool MoveTaskToBack(bool nonRoot)
        {
            return Device.MoveTaskToBack(this);
        }

        public virtual void Recreate()
        {
            Device.Recreate(this);
        }

        /// <summary>Asks the host; its answer (Device.GrantPermissions) comes back through OnRequestPermissionsResult.</summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            Device.RequestPermissions(this, permissions, requestCode);
        }

        /// <summary>
        /// This is always false in this stub; Android returns true after the user has denied the
        /// permission without choosing not to be asked again.
        /// </summary>
        public bool ShouldShowRequestPermissionRationale(string permission)
        {
            return false;
        }

        public bool RequestWindowFeature(WindowFeatures featureId)
        {
            return true;
        }

        public void SetFinishOnTouchOutside(bool finish)
        {
        }

        /// <summary>
        /// This is always null here; Android returns the object kept by
        /// OnRetainNonConfigurationInstance across a configuration change.
        /// </summary>
        public Java.Lang.Object LastNonConfigurationInstance => null;

        public void StartActivityFromFragment(AndroidX.Fragment.App.Fragment fragment, Intent intent, int requestCode)
        {
            Device.StartActivity(this, intent, requestCode, null, fragment);
        }

        public override string ToString() => GetType().Name;
    }

    public class ActionBar : Java.Lang.Object
    {
        public string Title { get; set; }

        public string Subtitle { get; set; }

        public float Elevation { get; set; }

        public bool IsShowing { get; private set; } = true;

        public void Hide() => IsShowing = false;

        public void Show() => IsShowing = true;

        /// <summary>
        /// This is ignored in this stub; Android shows or hides the up arrow on the action bar.
        /// </summary>
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
        }

        public void SetHomeButtonEnabled(bool enabled)
        {
        }

        public void SetDisplayShowTitleEnabled(bool showTitle)
        {
        }
    }

    public abstract class Service : ContextWrapper
    {
        protected Service()
        {
        }

        protected Service(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Application Application => Device.Application;

        public virtual void OnCreate()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public abstract IBinder OnBind(Intent intent);

        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public void StopSelf()
        {
            Device.StopService(this);
        }
    }

    /// <summary>A window shown on top of the activity; the host prints it above the screen while it shows.</summary>
    public partial class Dialog : Java.Lang.Object, IDialogInterface
    {
        private readonly Context context;
        private Window window;
        private IDialogInterfaceOnDismissListener dismissListener;
        private IDialogInterfaceOnCancelListener cancelListener;
        private IDialogInterfaceOnKeyListener keyListener;
        private bool created;

        public Dialog(Context context)
        {
            this.context = context;
        }

        /// <summary>
        /// The theme id is ignored here; Android builds the dialog with that theme.
        /// </summary>
        public Dialog(Context context, int themeResId)
            : this(context)
        {
        }

        protected Dialog(Context context, bool cancelable, IDialogInterfaceOnCancelListener cancelListener)
            : this(context)
        {
            Cancelable = cancelable;
            this.cancelListener = cancelListener;
        }

        protected Dialog(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Context Context => context;

        public Window Window => window ?? (window = new Window(context));

        public bool IsShowing { get; private set; }

        public bool Cancelable { get; private set; } = true;

        public bool CanceledOnTouchOutside { get; private set; } = true;

        public Activity OwnerActivity { get; set; }

        public LayoutInflater LayoutInflater => LayoutInflater.From(context);

        public event EventHandler CancelEvent;

        public event EventHandler DismissEvent;

        public event EventHandler ShowEvent;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnStop()
        {
        }

        public virtual void OnBackPressed()
        {
            if (Cancelable)
            {
                Cancel();
            }
        }

        public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                OnBackPressed();
                return true;
            }
            return false;
        }

        /// <summary>The host's back key on a showing dialog: key listeners first, then OnBackPressed.</summary>
        internal void DispatchBack()
        {
            var down = new KeyEvent(KeyEventActions.Down, Keycode.Back);
            var up = new KeyEvent(KeyEventActions.Up, Keycode.Back);
            if (keyListener != null && (keyListener.OnKey(this, Keycode.Back, down) | keyListener.OnKey(this, Keycode.Back, up)))
            {
                return;
            }
            OnKeyDown(Keycode.Back, down);
        }

        public virtual void Show()
        {
            if (IsShowing)
            {
                return;
            }
            if (!created)
            {
                created = true;
                OnCreate(null);
            }
            IsShowing = true;
            OnStart();
            Device.ShowDialog(this);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Creates the dialog's content without showing it.</summary>
        public void Create()
        {
            if (!created)
            {
                created = true;
                OnCreate(null);
            }
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
            {
                return;
            }
            IsShowing = false;
            Device.HideDialog(this);
            OnStop();
            dismissListener?.OnDismiss(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            cancelListener?.OnCancel(this);
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        public void Hide()
        {
            Device.HideDialog(this);
        }

        public void SetCancelable(bool flag)
        {
            Cancelable = flag;
        }

        public void SetCanceledOnTouchOutside(bool cancel)
        {
            CanceledOnTouchOutside = cancel;
        }

        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener)
        {
            dismissListener = listener;
        }

        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener)
        {
            cancelListener = listener;
        }

        public void SetOnKeyListener(IDialogInterfaceOnKeyListener onKeyListener)
        {
            keyListener = onKeyListener;
        }

        public virtual void SetContentView(int layoutResID)
        {
            Window.SetContentView(layoutResID);
        }

        public virtual void SetContentView(View view)
        {
            Window.SetContentView(view);
        }

        public virtual void SetContentView(View view, ViewGroup.LayoutParams @params)
        {
            view.LayoutParameters = @params;
            Window.SetContentView(view);
        }

        public virtual void SetTitle(int titleId)
        {
            Title = context.GetString(titleId);
        }

        public virtual void SetTitle(string title)
        {
            Title = title;
        }

        public string Title { get; protected set; }

        public View FindViewById(int id)
        {
            return Window.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return Window.FindViewById<T>(id);
        }

        public bool RequestWindowFeature(int featureId)
        {
            return true;
        }

        public override string ToString() => GetType().Name;
    }

    /// <summary>
    /// A dialog with a title, message and up to three buttons. While it shows, its buttons carry the
    /// host pseudo-ids "dialog_positive", "dialog_negative" and "dialog_neutral" (see Device.Click).
    /// </summary>
    public partial class AlertDialog : Dialog
    {
        internal readonly Dictionary<int, (string Text, EventHandler<DialogClickEventArgs> Handler)> Buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
        private View customView;
        private Android.Widget.TextView messageView;

        protected AlertDialog(Context context)
            : base(context)
        {
        }

        protected AlertDialog(Context context, int themeResId)
            : base(context, themeResId)
        {
        }

        public string Message { get; private set; }

        public void SetMessage(string message)
        {
            Message = message;
            if (messageView != null)
            {
                messageView.Text = message;
            }
        }

        public void SetView(View view)
        {
            customView = view;
        }

        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler)
        {
            Buttons[whichButton] = (text, handler);
        }

        public Android.Widget.Button GetButton(int whichButton)
        {
            return Window.DecorView.FindViewById<Android.Widget.Button>(Device.DialogButtonId(whichButton));
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var content = new Android.Widget.LinearLayout(Context) { Orientation = Android.Widget.Orientation.Vertical };
            if (!string.IsNullOrEmpty(Title))
            {
                content.AddView(new Android.Widget.TextView(Context) { Text = Title });
            }
            messageView = new Android.Widget.TextView(Context) { Text = Message };
            if (!string.IsNullOrEmpty(Message))
            {
                content.AddView(messageView);
            }
            if (customView != null)
            {
                if (customView.Parent is ViewGroup parent)
                {
                    parent.RemoveView(customView);
                }
                content.AddView(customView);
            }
            foreach (var which in new[] { DialogInterface.ButtonNegative, DialogInterface.ButtonNeutral, DialogInterface.ButtonPositive })
            {
                if (!Buttons.TryGetValue(which, out var button))
                {
                    continue;
                }
                var view = new Android.Widget.Button(Context) { Text = button.Text, Id = Device.DialogButtonId(which) };
                var handler = button.Handler;
                var code = which;
                view.Click += (s, e) =>
                {
                    handler?.Invoke(this, new DialogClickEventArgs(code));
                    Dismiss();
                };
                content.AddView(view);
            }
            if (Window.Content.ChildCount == 0)
            {
                Window.SetContentView(content);
            }
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Context context;
            private readonly List<Action<AlertDialog>> steps = new List<Action<AlertDialog>>();

            public Builder(Context context)
            {
                this.context = context;
            }

            /// <summary>
            /// The theme id is dropped here as well; Android applies it to the dialogs the builder
            /// creates.
            /// </summary>
            public Builder(Context context, int themeResId)
                : this(context)
            {
            }

            public Context Context => context;

            private Builder Step(Action<AlertDialog> step)
            {
                steps.Add(step);
                return this;
            }

            public Builder SetTitle(string title) => Step(d => d.SetTitle(title));

            public Builder SetTitle(int titleId) => Step(d => d.SetTitle(titleId));

            public Builder SetMessage(string message) => Step(d => d.SetMessage(message));

            public Builder SetMessage(int messageId) => Step(d => d.SetMessage(context.GetString(messageId)));

            public Builder SetView(View view) => Step(d => d.SetView(view));

            public Builder SetView(int layoutResId) => Step(d => d.SetView(LayoutInflater.From(context).Inflate(layoutResId, null)));

            public Builder SetCancelable(bool cancelable) => Step(d => d.SetCancelable(cancelable));

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButton(DialogInterface.ButtonPositive, text, handler));

            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButton(DialogInterface.ButtonPositive, context.GetString(textId), handler));

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButton(DialogInterface.ButtonNegative, text, handler));

            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButton(DialogInterface.ButtonNegative, context.GetString(textId), handler));

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButton(DialogInterface.ButtonNeutral, text, handler));

            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => Step(d => d.SetOnDismissListener(listener));

            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => Step(d => d.SetOnCancelListener(listener));

            public Builder SetOnKeyListener(IDialogInterfaceOnKeyListener listener) => Step(d => d.SetOnKeyListener(listener));

            public virtual AlertDialog Create()
            {
                var dialog = new AlertDialog(context);
                foreach (var step in steps)
                {
                    step(dialog);
                }
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }

    public class DatePickerDialog : AlertDialog
    {
        private readonly EventHandler<DateSetEventArgs> callBack;

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
            : base(context)
        {
            this.callBack = callBack;
            DatePicker = new Android.Widget.DatePicker(context);
            DatePicker.UpdateDate(year, monthOfYear, dayOfMonth);
            SetView(DatePicker);
            SetButton(DialogInterface.ButtonPositive, "OK", (s, e) => OnDateSet());
            // The button texts are fixed in this stub; Android labels them with the system's
            // localized OK and Cancel strings.
            SetButton(DialogInterface.ButtonNegative, "Cancelar", null);
        }

        public Android.Widget.DatePicker DatePicker { get; }

        public event EventHandler<DateSetEventArgs> DateSet;

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            DatePicker.UpdateDate(year, month, dayOfMonth);
        }

        private void OnDateSet()
        {
            var args = new DateSetEventArgs(DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth);
            callBack?.Invoke(this, args);
            DateSet?.Invoke(this, args);
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(int year, int monthOfYear, int dayOfMonth)
            {
                Year = year;
                MonthOfYear = monthOfYear;
                DayOfMonth = dayOfMonth;
            }

            public int Year { get; }

            public int MonthOfYear { get; }

            public int DayOfMonth { get; }

            public DateTime Date => new DateTime(Year, MonthOfYear + 1, DayOfMonth);
        }
    }

    /// <summary>The platform fragment manager (used only to show platform dialog fragments).</summary>
    public class FragmentManager : Java.Lang.Object
    {
        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction();
        }

        public DialogFragment FindFragmentByTag(string tag)
        {
            // This is always null in this stub; Android returns the fragment added under that tag,
            // if there is one.
            return null;
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        /// <summary>
        /// Commit does nothing and returns 0 here; Android schedules the transaction and returns
        /// its back-stack id, or a negative number when it is not added to the back stack.
        /// </summary>
        public int Commit() => 0;

        public int CommitAllowingStateLoss() => 0;
    }

    /// <summary>The platform dialog fragment (library pickers derive from it): Show creates and shows its dialog.</summary>
    public class DialogFragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public Dialog Dialog { get; private set; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new Dialog(Activity);
        }

        /// <summary>
        /// The manager and tag are ignored here, and the dialog is attached to the host's current
        /// activity; Android adds the fragment to the given manager under that tag.
        /// </summary>
        public virtual void Show(FragmentManager manager, string tag)
        {
            Activity = Device.CurrentActivity;
            OnCreate(null);
            Dialog = OnCreateDialog(null);
            var view = OnCreateView(LayoutInflater.From(Activity), null, null);
            if (view != null)
            {
                Dialog.SetContentView(view);
            }
            Dialog.Show();
        }

        public virtual void Dismiss()
        {
            Dialog?.Dismiss();
        }
    }

    public class KeyguardManager : Java.Lang.Object
    {
        /// <summary>The plain device has no lock screen; one with the fingerprint reader (--fingerprint) has one set.</summary>
        public bool IsDeviceSecure => Device.Fingerprint;

        public bool IsKeyguardSecure => Device.Fingerprint;

        /// <summary>
        /// This is always false in this stub; Android reports whether the lock screen is currently
        /// showing.
        /// </summary>
        public bool IsKeyguardLocked => false;

        public Intent CreateConfirmDeviceCredentialIntent(string title, string description)
        {
            // This is null here even when IsDeviceSecure is true; Android returns an intent for
            // the confirm-credential screen whenever a secure lock is set.
            return null;
        }
    }

    public class Notification : Java.Lang.Object
    {
        /// <summary>What the notification shows and what a tap on it sends (kept for the host's Notifications/tap).</summary>
        public string Title { get; set; }

        public string Text { get; set; }

        public PendingIntent ContentIntent { get; set; }
    }

    /// <summary>Lets a class name the nested Application.IActivityLifecycleCallbacks in its base list.</summary>
    public interface IActivityLifecycleCallbacks : Application.IActivityLifecycleCallbacks
    {
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; }

        public NotificationImportance Importance { get; }

        public string Description { get; set; }

        public void EnableVibration(bool vibration)
        {
        }

        public void EnableLights(bool lights)
        {
        }
    }

    /// <summary>Keeps channels and posted notifications; nothing is shown.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        private readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();

        public Dictionary<int, Notification> Posted { get; } = new Dictionary<int, Notification>();

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            channels[channel.Id] = channel;
        }

        public NotificationChannel GetNotificationChannel(string channelId)
        {
            return channels.TryGetValue(channelId, out var channel) ? channel : null;
        }

        public void Notify(int id, Notification notification)
        {
            Posted[id] = notification;
        }

        public void Notify(string tag, int id, Notification notification)
        {
            // The tag is ignored here, so notifications with the same id replace each other
            // whatever their tags; Android keys posted notifications on the tag and the id
            // together.
            Posted[id] = notification;
        }

        public void Cancel(int id)
        {
            Posted.Remove(id);
        }

        public void CancelAll()
        {
            Posted.Clear();
        }
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        private readonly Context context;

        private PendingIntent(Context context, Intent intent, bool isService)
        {
            this.context = context;
            Intent = intent;
            IsService = isService;
        }

        public Intent Intent { get; }

        public bool IsService { get; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags)
        {
            // The request code and flags are ignored in this stub, so every call makes a new
            // object; Android uses them to match, update or cancel an existing pending intent.
            return new PendingIntent(context, intent, false);
        }

        public static PendingIntent GetService(Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags)
        {
            return new PendingIntent(context, intent, true);
        }

        public void Send()
        {
            if (IsService)
            {
                context.StartService(Intent);
            }
            else
            {
                context.StartActivity(Intent);
            }
        }
    }

    public enum DownloadNetwork
    {
        Mobile = 1,
        Wifi = 2,
    }

    public enum DownloadStatus
    {
        Pending = 1,
        Running = 2,
        Paused = 4,
        Successful = 8,
        Failed = 16,
    }

    public enum DownloadVisibility
    {
        Visible = 0,
        VisibleNotifyCompleted = 1,
        Hidden = 2,
        VisibleNotifyOnlyCompletion = 3,
    }

    /// <summary>Downloads are queued and never run on the plain device.</summary>
    public partial class DownloadManager : Java.Lang.Object
    {
        public const string ActionDownloadComplete = "android.intent.action.DOWNLOAD_COMPLETE";
        public const string ColumnLocalUri = "local_uri";
        public const string ColumnStatus = "status";
        public const string ExtraDownloadId = "extra_download_id";

        private long nextId;

        public List<Request> Queued { get; } = new List<Request>();

        public long Enqueue(Request request)
        {
            Queued.Add(request);
            // Nothing is downloaded, and ids simply count from 1 for each manager; Android starts
            // the download and later broadcasts its completion.
            return ++nextId;
        }

        public partial class Request : Java.Lang.Object
        {
            public string Title { get; private set; }

            public string Description { get; private set; }

            public Request SetTitle(string title)
            {
                Title = title;
                return this;
            }

            public Request SetDescription(string description)
            {
                Description = description;
                return this;
            }

            /// <summary>
            /// These setters ignore their arguments in this stub; Android records each setting on
            /// the request.
            /// </summary>
            public Request SetAllowedNetworkTypes(DownloadNetwork flags) => this;

            public Request SetAllowedOverRoaming(bool allowed) => this;

            public Request SetNotificationVisibility(DownloadVisibility visibility) => this;

            public Request SetDestinationInExternalPublicDir(string dirType, string subPath) => this;

            public Request SetMimeType(string mimeType) => this;

            public Request AddRequestHeader(string header, string value) => this;
        }

        public class Query : Java.Lang.Object
        {
            public long[] Ids { get; private set; }

            public Query SetFilterById(params long[] ids)
            {
                Ids = ids;
                return this;
            }
        }
    }
}
