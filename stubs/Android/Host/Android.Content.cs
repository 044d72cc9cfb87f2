// Stands in for Mono.Android's Android.Content: Context and ContextWrapper (resources, services,
// starting activities through the host), Intent with its extras, in-memory SharedPreferences,
// clipboard, receivers and dialog interfaces.
using System;
using System.Collections.Generic;
using Android.Host;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0,
        WorldReadable = 1,
        WorldWriteable = 2,
        Append = 32768,
        MultiProcess = 4,
    }

    [Flags]
    public enum ActivityFlags
    {
        None = 0,
        GrantReadUriPermission = 1,
        GrantWriteUriPermission = 2,
        NoHistory = 1073741824,
        SingleTop = 536870912,
        NewTask = 268435456,
        MultipleTask = 134217728,
        ClearTop = 67108864,
        ForwardResult = 33554432,
        ReorderToFront = 131072,
        NoAnimation = 65536,
        ClearTask = 32768,
        TaskOnHome = 16384,
    }

    public abstract partial class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string ClipboardService = "clipboard";
        public const string CameraService = "camera";
        public const string DisplayService = "display";
        public const string DownloadService = "download";
        public const string KeyguardService = "keyguard";
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string TelephonyService = "phone";
        public const string WindowService = "window";
        public const string LayoutInflaterService = "layout_inflater";
        public const string ConnectivityService = "connectivity";
        public const string VibratorService = "vibrator";
        public const string FingerprintService = "fingerprint";
        public const string AudioService = "audio";
        public const string ActivityService = "activity";

        private static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();

        /// <summary>
        /// How system services are made, by name. Services of the other stand-in files are created by
        /// type name through their parameterless constructor (missing type => null).
        /// </summary>
        public static readonly Dictionary<string, Func<Context, Java.Lang.Object>> ServiceFactories = new Dictionary<string, Func<Context, Java.Lang.Object>>
        {
            [InputMethodService] = c => new Android.Views.InputMethods.InputMethodManager(),
            [ClipboardService] = c => new ClipboardManager(),
            [KeyguardService] = c => new Android.App.KeyguardManager(),
            [NotificationService] = c => new Android.App.NotificationManager(),
            [DownloadService] = c => new Android.App.DownloadManager(),
            [WindowService] = c => new Android.Views.WindowManagerImpl(),
            [LayoutInflaterService] = c => Android.Views.LayoutInflater.From(c),
            [CameraService] = c => ByName("Android.Hardware.Camera2.CameraManager"),
            [DisplayService] = c => ByName("Android.Hardware.Display.DisplayManager"),
            [LocationService] = c => ByName("Android.Locations.LocationManager"),
            [TelephonyService] = c => ByName("Android.Telephony.TelephonyManager"),
            [ConnectivityService] = c => ByName("Android.Net.ConnectivityManager"),
        };

        private static Java.Lang.Object ByName(string typeName)
        {
            var type = typeof(Context).Assembly.GetType(typeName);
            return type == null ? null : Activator.CreateInstance(type, true) as Java.Lang.Object;
        }

        protected Context()
        {
        }

        protected Context(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public virtual Android.Content.Res.Resources Resources => Android.Content.Res.Resources.System;

        /// <summary>
        /// A new Theme on each read, so a style applied through one read is lost on the next, where
        /// Android keeps one theme per context.
        /// </summary>
        public virtual Android.Content.Res.Resources.Theme Theme => Android.Content.Res.Resources.System.NewTheme();

        public virtual Context ApplicationContext => Android.App.Application.Context;

        public virtual string PackageName => AppResources.PackageName;

        public virtual ContentResolver ContentResolver => ContentResolver.Instance;

        public virtual Android.Content.PM.PackageManager PackageManager => HostPackageManager;

        /// <summary>The package manager every context answers with (set by whoever needs another one).</summary>
        public static Android.Content.PM.PackageManager HostPackageManager { get; set; } = new Android.Content.PM.PackageManager();

        public virtual Android.Views.LayoutInflater LayoutInflater => Android.Views.LayoutInflater.From(this);

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public string GetString(int resId, params Java.Lang.Object[] formatArgs)
        {
            return Resources.GetString(resId, formatArgs);
        }

        public string GetText(int resId)
        {
            return Resources.GetText(resId);
        }

        public Java.Lang.ICharSequence GetTextFormatted(int resId)
        {
            return new Java.Lang.String(GetText(resId));
        }

        public Android.Graphics.Color GetColor(int resId)
        {
            return Resources.GetColor(resId, null);
        }

        public Android.Graphics.Drawables.Drawable GetDrawable(int resId)
        {
            return Resources.GetDrawable(resId, null);
        }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            lock (services)
            {
                if (!services.TryGetValue(name, out var service))
                {
                    service = ServiceFactories.TryGetValue(name, out var factory) ? factory(this) : null;
                    if (!(service is Android.Views.LayoutInflater))
                    {
                        services[name] = service;
                    }
                }
                return service;
            }
        }

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            // Kept in memory only, with the mode ignored: values are never written to disk and are
            // gone when the process ends, unlike Android's preference files.
            return SharedPreferences.Get(name);
        }

        public virtual void StartActivity(Intent intent)
        {
            Device.StartActivity(this, intent, -1, null);
        }

        public virtual void StartActivity(Intent intent, Bundle options)
        {
            Device.StartActivity(this, intent, -1, options);
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public virtual ComponentName StartService(Intent intent)
        {
            return Device.StartService(this, intent);
        }

        public virtual bool StopService(Intent intent)
        {
            // Stops nothing and always answers true, where Android answers whether a running
            // service was stopped.
            return true;
        }

        public virtual void SendBroadcast(Intent intent)
        {
            Device.SendBroadcast(this, intent);
        }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            Device.RegisterReceiver(this, receiver, filter);
            // Always null, even when a sticky broadcast matches the filter, which Android would
            // return.
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            Device.UnregisterReceiver(receiver);
        }

        /// <summary>
        /// With no attribute set the array holds no values, where Android would fill them from the
        /// theme.
        /// </summary>
        public Android.Content.Res.TypedArray ObtainStyledAttributes(int[] attrs)
        {
            return new Android.Content.Res.TypedArray(this, null, attrs);
        }

        /// <summary>
        /// The style resid is ignored, where Android reads the attribute values from that style.
        /// </summary>
        public Android.Content.Res.TypedArray ObtainStyledAttributes(int resid, int[] attrs)
        {
            return new Android.Content.Res.TypedArray(this, null, attrs);
        }

        public Android.Content.Res.TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs)
        {
            return new Android.Content.Res.TypedArray(this, set, attrs);
        }

        /// <summary>
        /// defStyleAttr and defStyleRes are ignored and only the layout's attribute set is read,
        /// while Android falls back to the default style and the theme.
        /// </summary>
        public Android.Content.Res.TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes)
        {
            return new Android.Content.Res.TypedArray(this, set, attrs);
        }

        public virtual Android.Content.PM.Permission CheckSelfPermission(string permission)
        {
            return Device.PermissionGranted(permission) ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied;
        }
    }

    public partial class ContextWrapper : Context
    {
        private Context baseContext;

        public ContextWrapper(Context context)
        {
            baseContext = context;
        }

        protected ContextWrapper(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        protected ContextWrapper()
        {
        }

        public Context BaseContext => baseContext;

        protected virtual void AttachBaseContext(Context context)
        {
            // Replaces any earlier base, where Android throws when a base context is already set.
            baseContext = context;
        }
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(string packageName, string className)
        {
            PackageName = packageName;
            ClassName = className;
        }

        /// <summary>
        /// The context is ignored and the package comes from AppResources, where Android asks the
        /// context for its package name.
        /// </summary>
        public ComponentName(Context context, Type type)
            : this(AppResources.PackageName, type.FullName)
        {
            Type = type;
        }

        public ComponentName(Context context, string className)
            : this(AppResources.PackageName, className)
        {
        }

        public string PackageName { get; }

        public string ClassName { get; }

        public string ShortClassName => ClassName;

        internal Type Type { get; }
    }

    public partial class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryHome = "android.intent.category.HOME";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";
        public const string ExtraLocalOnly = "android.intent.extra.LOCAL_ONLY";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraMimeTypes = "android.intent.extra.MIME_TYPES";

        private Bundle extras;
        private readonly List<string> categories = new List<string>();

        public Intent()
        {
        }

        public Intent(Intent other)
        {
            if (other != null)
            {
                Action = other.Action;
                Component = other.Component;
                Flags = other.Flags;
                Type = other.Type;
                Package = other.Package;
                DataString = other.DataString;
                categories.AddRange(other.categories);
                if (other.extras != null)
                {
                    extras = new Bundle(other.extras);
                }
                CopyData(other);
            }
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = new ComponentName(packageContext, type);
        }

        partial void CopyData(Intent other);

        public string Action { get; set; }

        public ComponentName Component { get; set; }

        public ActivityFlags Flags { get; set; }

        public string Type { get; set; }

        public string Package { get; set; }

        public ICollection<string> Categories => categories;

        /// <summary>The extras, or null when none were put (as on the device).</summary>
        public Bundle Extras => extras;

        public virtual string DataString { get; protected set; }

        private Bundle Bag => extras ?? (extras = new Bundle());

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent AddCategory(string category)
        {
            // Duplicates are kept here, where Android holds categories as a set.
            categories.Add(category);
            return this;
        }

        public Intent SetClass(Context packageContext, Type type)
        {
            Component = new ComponentName(packageContext, type);
            return this;
        }

        public Intent SetClassName(Context packageContext, string className)
        {
            Component = new ComponentName(packageContext, className);
            return this;
        }

        public Intent SetClassName(string packageName, string className)
        {
            Component = new ComponentName(packageName, className);
            return this;
        }

        public Intent SetComponent(ComponentName component)
        {
            Component = component;
            return this;
        }

        public ComponentName ResolveActivity(Android.Content.PM.PackageManager pm)
        {
            // The package manager is ignored: an intent without a component never resolves, where
            // Android matches implicit intents, and a set component is returned only when
            // Device.FindActivityType finds it, where Android returns it unchecked.
            return Component != null && Device.FindActivityType(this) != null ? Component : null;
        }

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.PutExtra(ExtraIntent, target);
            chooser.PutExtra(ExtraTitle, title);
            return chooser;
        }

        public bool HasExtra(string name) => extras != null && extras.ContainsKey(name);

        public Intent PutExtra(string name, string value)
        {
            Bag.PutString(name, value);
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            Bag.PutInt(name, value);
            return this;
        }

        public Intent PutExtra(string name, long value)
        {
            Bag.PutLong(name, value);
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            Bag.PutBoolean(name, value);
            return this;
        }

        public Intent PutExtra(string name, double value)
        {
            Bag.PutDouble(name, value);
            return this;
        }

        public Intent PutExtra(string name, float value)
        {
            Bag.PutFloat(name, value);
            return this;
        }

        public Intent PutExtra(string name, char value)
        {
            Bag.PutChar(name, value);
            return this;
        }

        public Intent PutExtra(string name, string[] value)
        {
            Bag.PutStringArray(name, value);
            return this;
        }

        public Intent PutExtra(string name, int[] value)
        {
            Bag.PutIntArray(name, value);
            return this;
        }

        public Intent PutExtra(string name, Bundle value)
        {
            Bag.PutBundle(name, value);
            return this;
        }

        public Intent PutExtra(string name, IParcelable value)
        {
            Bag.PutParcelable(name, value);
            return this;
        }

        public Intent PutExtra(string name, Intent value)
        {
            Bag.PutValue(name, value);
            return this;
        }

        public Intent PutStringArrayListExtra(string name, IList<string> value)
        {
            Bag.PutStringArrayList(name, value);
            return this;
        }

        public Intent PutExtras(Bundle bundle)
        {
            if (bundle != null)
            {
                Bag.PutAll(bundle);
            }
            return this;
        }

        public Intent PutExtras(Intent source)
        {
            if (source?.extras != null)
            {
                Bag.PutAll(source.extras);
            }
            return this;
        }

        public void RemoveExtra(string name)
        {
            extras?.Remove(name);
        }

        public string GetStringExtra(string name) => extras?.GetString(name);

        public int GetIntExtra(string name, int defaultValue) => extras == null ? defaultValue : extras.GetInt(name, defaultValue);

        public long GetLongExtra(string name, long defaultValue) => extras == null ? defaultValue : extras.GetLong(name, defaultValue);

        public bool GetBooleanExtra(string name, bool defaultValue) => extras == null ? defaultValue : extras.GetBoolean(name, defaultValue);

        public double GetDoubleExtra(string name, double defaultValue) => extras?.GetValue(name) is double value ? value : defaultValue;

        public string[] GetStringArrayExtra(string name) => extras?.GetStringArray(name);

        public IList<string> GetStringArrayListExtra(string name) => extras?.GetStringArrayList(name);

        public Bundle GetBundleExtra(string name) => extras?.GetBundle(name);

        public T GetParcelableExtra<T>(string name) where T : class => extras?.GetValue(name) as T;

        public Java.Lang.Object GetParcelableExtra(string name) => extras?.GetValue(name) as Java.Lang.Object;

        public object GetSerializableExtra(string name) => extras?.GetValue(name);

        public override string ToString()
        {
            return "Intent { act=" + Action + " cmp=" + Component?.ClassName + " }";
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> actions = new List<string>();

        public IntentFilter()
        {
        }

        public IntentFilter(string action)
        {
            actions.Add(action);
        }

        public void AddAction(string action)
        {
            actions.Add(action);
        }

        public bool HasAction(string action) => actions.Contains(action);
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException()
        {
        }

        public ActivityNotFoundException(string message)
            : base(message)
        {
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver()
        {
        }

        protected BroadcastReceiver(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }

        public bool Exported { get; set; }

        public string Permission { get; set; }

        public string Name { get; set; }

        public string Label { get; set; }
    }

    public interface ISharedPreferences : IJavaObject
    {
        IDictionary<string, object> All { get; }

        bool Contains(string key);

        string GetString(string key, string defValue);

        int GetInt(string key, int defValue);

        long GetLong(string key, long defValue);

        bool GetBoolean(string key, bool defValue);

        float GetFloat(string key, float defValue);

        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor : IJavaObject
    {
        ISharedPreferencesEditor PutString(string key, string value);

        ISharedPreferencesEditor PutInt(string key, int value);

        ISharedPreferencesEditor PutLong(string key, long value);

        ISharedPreferencesEditor PutBoolean(string key, bool value);

        ISharedPreferencesEditor PutFloat(string key, float value);

        ISharedPreferencesEditor Remove(string key);

        ISharedPreferencesEditor Clear();

        bool Commit();

        void Apply();
    }

    /// <summary>SharedPreferences kept in memory, one store per name.</summary>
    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        private static readonly Dictionary<string, SharedPreferences> stores = new Dictionary<string, SharedPreferences>();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal static void ClearAll()
        {
            lock (stores)
            {
                stores.Clear();
            }
        }

        public static SharedPreferences Get(string name)
        {
            lock (stores)
            {
                if (!stores.TryGetValue(name ?? string.Empty, out var store))
                {
                    store = new SharedPreferences();
                    stores[name ?? string.Empty] = store;
                }
                return store;
            }
        }

        public IDictionary<string, object> All
        {
            get
            {
                lock (values)
                {
                    return new Dictionary<string, object>(values);
                }
            }
        }

        public bool Contains(string key)
        {
            lock (values)
            {
                return values.ContainsKey(key);
            }
        }

        private T Read<T>(string key, T defValue)
        {
            lock (values)
            {
                // A stored value of another type yields defValue here, where Android throws
                // ClassCastException.
                return values.TryGetValue(key, out var value) && value is T typed ? typed : defValue;
            }
        }

        public string GetString(string key, string defValue) => Read(key, defValue);

        public int GetInt(string key, int defValue) => Read(key, defValue);

        public long GetLong(string key, long defValue) => Read(key, defValue);

        public bool GetBoolean(string key, bool defValue) => Read(key, defValue);

        public float GetFloat(string key, float defValue) => Read(key, defValue);

        public ISharedPreferencesEditor Edit() => new Editor(this);

        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferences owner;
            private readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            private readonly List<string> removals = new List<string>();
            private bool clear;

            public Editor(SharedPreferences owner)
            {
                this.owner = owner;
            }

            private ISharedPreferencesEditor Put(string key, object value)
            {
                changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);

            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);

            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);

            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);

            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);

            public ISharedPreferencesEditor Remove(string key)
            {
                removals.Add(key);
                return this;
            }

            public ISharedPreferencesEditor Clear()
            {
                clear = true;
                return this;
            }

            public bool Commit()
            {
                // The editor is not reset after committing, so a second Commit applies the same
                // clear, removals and changes again, where Android empties its pending edits on
                // commit.
                lock (owner.values)
                {
                    if (clear)
                    {
                        owner.values.Clear();
                    }
                    foreach (var key in removals)
                    {
                        owner.values.Remove(key);
                    }
                    foreach (var pair in changes)
                    {
                        if (pair.Value == null)
                        {
                            owner.values.Remove(pair.Key);
                        }
                        else
                        {
                            owner.values[pair.Key] = pair.Value;
                        }
                    }
                }
                return true;
            }

            public void Apply()
            {
                Commit();
            }
        }
    }

    /// <summary>The clipboard: keeps the last text put on it.</summary>
    public class ClipboardManager : Java.Lang.Object
    {
        public string Text { get; set; }

        public ClipData PrimaryClip
        {
            get => Text == null ? null : ClipData.NewPlainText(string.Empty, Text);
            // Only the first item's text is kept and the label and other items are dropped; a clip
            // whose first item has no text, such as a URI item, empties the clipboard, unlike
            // Android, which keeps the whole clip.
            set => Text = value?.ItemCount > 0 ? value.GetItemAt(0).Text : null;
        }

        public bool HasPrimaryClip => Text != null;

        public bool HasText => !string.IsNullOrEmpty(Text);
    }

    public partial class ClipData : Java.Lang.Object
    {
        private readonly List<Item> items = new List<Item>();

        public ClipData(string label, Item item)
        {
            Label = label;
            items.Add(item);
        }

        public string Label { get; }

        public int ItemCount => items.Count;

        public Item GetItemAt(int index) => items[index];

        public void AddItem(Item item) => items.Add(item);

        public static ClipData NewPlainText(string label, string text)
        {
            return new ClipData(label, new Item(text));
        }

        public partial class Item : Java.Lang.Object
        {
            public Item(string text)
            {
                Text = text;
            }

            public string Text { get; }
        }
    }

    public interface IDialogInterface : IJavaObject
    {
        void Cancel();

        void Dismiss();
    }

    public interface IDialogInterfaceOnDismissListener : IJavaObject
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnCancelListener : IJavaObject
    {
        void OnCancel(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnKeyListener : IJavaObject
    {
        bool OnKey(IDialogInterface dialog, Android.Views.Keycode keyCode, Android.Views.KeyEvent e);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public static class DialogInterface
    {
        public const int ButtonPositive = -1;
        public const int ButtonNegative = -2;
        public const int ButtonNeutral = -3;
    }

    /// <summary>Content queries: the plain device has no content providers, so queries find nothing.</summary>
    public partial class ContentResolver : Java.Lang.Object
    {
        public const string SchemeContent = "content";
        public const string SchemeFile = "file";

        internal static readonly ContentResolver Instance = new ContentResolver();
    }

    public class ContentValues : Java.Lang.Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void Put(string key, string value) => values[key] = value;

        public void Put(string key, int value) => values[key] = value;

        public void Put(string key, long value) => values[key] = value;

        public void Put(string key, bool value) => values[key] = value;

        public object Get(string key) => values.TryGetValue(key, out var value) ? value : null;

        public int Size() => values.Count;
    }
}
