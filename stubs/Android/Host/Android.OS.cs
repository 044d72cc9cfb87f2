// Stands in for Mono.Android's Android.OS: Bundle keeps its values; Handler, Looper and AsyncTask run
// on the host's main loop (Android.Host.MainLoop); Build answers as a plain device.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Host;
using Android.Runtime;

namespace Android.OS
{
    public partial class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle other)
        {
            if (other != null)
            {
                PutAll(other);
            }
        }

        public int Size() => values.Count;

        public bool IsEmpty => values.Count == 0;

        public ICollection<string> KeySet() => new List<string>(values.Keys);

        public bool ContainsKey(string key) => key != null && values.ContainsKey(key);

        public void Remove(string key) => values.Remove(key);

        public void Clear() => values.Clear();

        public void PutAll(Bundle other)
        {
            foreach (var pair in other.values)
            {
                values[pair.Key] = pair.Value;
            }
        }

        internal void PutValue(string key, object value) => values[key] = value;

        internal object GetValue(string key) => key != null && values.TryGetValue(key, out var value) ? value : null;

        public Java.Lang.Object Get(string key) => ToJava(GetValue(key));

        public void PutString(string key, string value) => values[key] = value;

        public void PutInt(string key, int value) => values[key] = value;

        public void PutLong(string key, long value) => values[key] = value;

        public void PutBoolean(string key, bool value) => values[key] = value;

        public void PutChar(string key, char value) => values[key] = value;

        public void PutDouble(string key, double value) => values[key] = value;

        public void PutFloat(string key, float value) => values[key] = value;

        public void PutStringArray(string key, string[] value) => values[key] = value;

        public void PutIntArray(string key, int[] value) => values[key] = value;

        public void PutStringArrayList(string key, IList<string> value) => values[key] = value;

        public void PutBundle(string key, Bundle value) => values[key] = value;

        public void PutSerializable(string key, object value) => values[key] = value;

        public void PutParcelable(string key, IParcelable value) => values[key] = value;

        public string GetString(string key) => GetValue(key) as string;

        public string GetString(string key, string defaultValue) => GetValue(key) as string ?? defaultValue;

        public int GetInt(string key) => GetInt(key, 0);

        public int GetInt(string key, int defaultValue) => GetValue(key) is int value ? value : defaultValue;

        public long GetLong(string key) => GetLong(key, 0L);

        public long GetLong(string key, long defaultValue) => GetValue(key) is long value ? value : defaultValue;

        public bool GetBoolean(string key) => GetBoolean(key, false);

        public bool GetBoolean(string key, bool defaultValue) => GetValue(key) is bool value ? value : defaultValue;

        public char GetChar(string key) => GetValue(key) is char value ? value : '\0';

        public double GetDouble(string key) => GetValue(key) is double value ? value : 0d;

        public float GetFloat(string key) => GetValue(key) is float value ? value : 0f;

        public string[] GetStringArray(string key) => GetValue(key) as string[];

        public int[] GetIntArray(string key) => GetValue(key) as int[];

        public IList<string> GetStringArrayList(string key) => GetValue(key) as IList<string>;

        public Bundle GetBundle(string key) => GetValue(key) as Bundle;

        public object GetSerializable(string key) => GetValue(key);

        public T GetParcelable<T>(string key) where T : class => GetValue(key) as T;

        public Java.Lang.Object GetParcelable(string key) => GetValue(key) as Java.Lang.Object;

        internal static Java.Lang.Object ToJava(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case Java.Lang.Object peer:
                    return peer;
                case string text:
                    return new Java.Lang.String(text);
                case int number:
                    return new Java.Lang.Integer(number);
                case long number:
                    return new Java.Lang.Long(number);
                case bool flag:
                    return new Java.Lang.Boolean(flag);
                case double number:
                    return new Java.Lang.Double(number);
                case float number:
                    // Unlike Android, a float comes back as a Java.Lang.Double instead of a
                    // Java.Lang.Float.
                    return new Java.Lang.Double(number);
                default:
                    // Any other value, such as a char or an array, comes back as its
                    // invariant-culture string, where Android returns the stored object itself.
                    return new Java.Lang.String(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            }
        }
    }

    public sealed class PersistableBundle : Java.Lang.Object
    {
    }

    public partial interface IParcelable : IJavaObject
    {
    }

    public interface IBinder : IJavaObject
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
    }

    /// <summary>Every looper is the host's main loop.</summary>
    public sealed class Looper : Java.Lang.Object
    {
        private static readonly Looper main = new Looper();

        private Looper()
        {
        }

        public static Looper MainLooper => main;

        public static Looper MyLooper() => main;

        public static void Prepare()
        {
        }

        public void Quit()
        {
        }

        public void QuitSafely()
        {
        }
    }

    public class Handler : Java.Lang.Object
    {
        public Handler()
        {
        }

        public Handler(Looper looper)
        {
        }

        /// <summary>
        /// The message callback is dropped, where Android's Handler delivers messages to it.
        /// </summary>
        public Handler(Action<Message> handler)
        {
        }

        public Handler(Looper looper, Action<Message> handler)
        {
        }

        public Looper Looper => Looper.MainLooper;

        public bool Post(Action action)
        {
            MainLoop.Instance.Post(action, 0, this, action);
            return true;
        }

        public bool Post(Java.Lang.IRunnable runnable)
        {
            MainLoop.Instance.Post(runnable.Run, 0, this, runnable);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            MainLoop.Instance.Post(action, delayMillis, this, action);
            return true;
        }

        public bool PostDelayed(Java.Lang.IRunnable runnable, long delayMillis)
        {
            MainLoop.Instance.Post(runnable.Run, delayMillis, this, runnable);
            return true;
        }

        public void RemoveCallbacks(Action action)
        {
            MainLoop.Instance.Remove(this, action);
        }

        public void RemoveCallbacks(Java.Lang.IRunnable runnable)
        {
            MainLoop.Instance.Remove(this, runnable);
        }

        public void RemoveCallbacksAndMessages(Java.Lang.Object token)
        {
            MainLoop.Instance.Remove(this, token);
        }
    }

    public sealed class Message : Java.Lang.Object
    {
        public int What { get; set; }

        public Java.Lang.Object Obj { get; set; }
    }

    /// <summary>A thread with its own looper on the device; here its looper is the main loop.</summary>
    public class HandlerThread : Java.Lang.Thread
    {
        public HandlerThread(string name)
            : base(name)
        {
        }

        public Looper Looper => Looper.MainLooper;

        /// <summary>
        /// No thread is started here, unlike Android, where Start runs a thread with its own
        /// looper.
        /// </summary>
        public override void Start()
        {
        }

        public bool Quit() => true;

        public bool QuitSafely() => true;
    }

    /// <summary>OnPreExecute on the main loop, DoInBackground on a pool thread, OnPostExecute back on the main loop.</summary>
    public abstract class AsyncTask : Java.Lang.Object
    {
        protected AsyncTask()
        {
        }

        protected abstract Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params);

        protected virtual void OnPreExecute()
        {
        }

        protected virtual void OnPostExecute(Java.Lang.Object result)
        {
        }

        /// <summary>
        /// Unlike Android, calling Execute a second time throws no exception, and tasks are not
        /// queued one after another. If DoInBackground throws, OnPostExecute still runs, with a
        /// null result.
        /// </summary>
        public AsyncTask Execute(params Java.Lang.Object[] @params)
        {
            OnPreExecute();
            var loop = MainLoop.Instance;
            loop.OperationStarted();
            Task.Run(() =>
            {
                Java.Lang.Object result = null;
                try
                {
                    result = DoInBackground(@params);
                }
                finally
                {
                    loop.Post(() =>
                    {
                        try
                        {
                            OnPostExecute(result);
                        }
                        finally
                        {
                            loop.OperationCompleted();
                        }
                    });
                }
            });
            return this;
        }
    }

    public sealed class CancellationSignal : Java.Lang.Object
    {
        private IOnCancelListener listener;

        public bool IsCanceled { get; private set; }

        public void Cancel()
        {
            if (IsCanceled)
            {
                return;
            }
            IsCanceled = true;
            listener?.OnCancel();
        }

        /// <summary>
        /// Unlike Android, a listener that is set after Cancel is not called at once.
        /// </summary>
        public void SetOnCancelListener(IOnCancelListener value)
        {
            listener = value;
        }

        public interface IOnCancelListener : IJavaObject
        {
            void OnCancel();
        }
    }

    public enum BuildVersionCodes
    {
        Base = 1,
        Kitkat = 19,
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        Mnc = 23,
        N = 24,
        NMr1 = 25,
        O = 26,
        OMr1 = 27,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        Tiramisu = 33,
    }

    /// <summary>A plain device: the values are the stand-in's own, not a real phone's.</summary>
    public static class Build
    {
        public static string Model => "Plain";

        public static string Manufacturer => "Plain";

        public static string Brand => "Plain";

        public static string Device => "plain";

        public static string Tags => "release-keys";

        public static class VERSION
        {
            /// <summary>
            /// The SDK level is fixed at 33, with release "13", whatever the host is.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;

            public static string Sdk => ((int)SdkInt).ToString(System.Globalization.CultureInfo.InvariantCulture);

            public static string Release => "13";
        }
    }

    public static class Environment
    {
        public static string DirectoryDownloads => "Download";

        public static string DirectoryPictures => "Pictures";

        public static string DirectoryDocuments => "Documents";

        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(EnvironmentDirectories.Root);

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            var path = System.IO.Path.Combine(EnvironmentDirectories.Root, type ?? string.Empty);
            // Unlike Android, this call creates the folder.
            System.IO.Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }
}
