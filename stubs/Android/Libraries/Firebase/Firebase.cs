// Stands in for Firebase Analytics, Crashlytics, Messaging and Remote Config. Plain: nothing is
// sent and no message arrives; Remote Config answers the defaults the app set (its XML resource),
// else empty/false/0.
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Gms.Tasks;
using Android.OS;

namespace Firebase.Analytics
{
    public sealed class FirebaseAnalytics : Java.Lang.Object
    {
        private static readonly FirebaseAnalytics instance = new FirebaseAnalytics();

        private FirebaseAnalytics()
        {
        }

        public static FirebaseAnalytics GetInstance(Context context) => instance;

        public void LogEvent(string name, Bundle parameters)
        {
        }

        public void SetUserId(string id)
        {
        }

        public void SetUserProperty(string name, string value)
        {
        }
    }
}

namespace Firebase.Crashlytics
{
    public sealed class FirebaseCrashlytics : Java.Lang.Object
    {
        private FirebaseCrashlytics()
        {
        }

        public static FirebaseCrashlytics Instance { get; } = new FirebaseCrashlytics();

        public void SetUserId(string identifier)
        {
        }

        public void SetCustomKey(string key, string value)
        {
        }

        public void Log(string message)
        {
        }

        public void RecordException(Java.Lang.Throwable throwable)
        {
        }
    }
}

namespace Firebase.Messaging
{
    /// <summary>No push service runs, so these are only called by the app's own code.</summary>
    public class FirebaseMessagingService : Android.App.Service
    {
        public override IBinder OnBind(Android.Content.Intent intent) => null;

        public virtual void OnNewToken(string token)
        {
        }

        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }
    }

    public sealed class RemoteMessage : Java.Lang.Object
    {
        public RemoteMessage(IDictionary<string, string> data)
        {
            Data = data;
        }

        public IDictionary<string, string> Data { get; }
    }
}

namespace Firebase.RemoteConfig
{
    public sealed class FirebaseRemoteConfigSettings : Java.Lang.Object
    {
        private FirebaseRemoteConfigSettings(long minimumFetchIntervalInSeconds)
        {
            MinimumFetchIntervalInSeconds = minimumFetchIntervalInSeconds;
        }

        public long MinimumFetchIntervalInSeconds { get; }

        public sealed class Builder : Java.Lang.Object
        {
            private long minimumFetchIntervalInSeconds;

            public Builder SetMinimumFetchIntervalInSeconds(long duration)
            {
                minimumFetchIntervalInSeconds = duration;
                return this;
            }

            public FirebaseRemoteConfigSettings Build() => new FirebaseRemoteConfigSettings(minimumFetchIntervalInSeconds);
        }
    }

    public sealed class FirebaseRemoteConfig : Java.Lang.Object
    {
        private readonly Dictionary<string, string> defaults = new Dictionary<string, string>();

        private FirebaseRemoteConfig()
        {
        }

        public static FirebaseRemoteConfig Instance { get; } = new FirebaseRemoteConfig();

        public FirebaseRemoteConfigSettings Settings { get; private set; }

        public Task SetConfigSettingsAsync(FirebaseRemoteConfigSettings settings)
        {
            Settings = settings;
            return DoneTask.FromResult(null);
        }

        /// <summary>Reads the defaults map (entry/key/value) of the app's Resources/xml file.</summary>
        public Task SetDefaultsAsync(int resourceId)
        {
            var name = Android.Host.AppResources.NameOf("Xml", resourceId);
            var document = name == null ? null : Android.Host.AppResources.Document("Resources/xml/" + name + ".xml");
            // New entries merge into the defaults already held, so keys from an earlier call stay.
            // Firebase replaces the whole defaults set on each call.
            lock (defaults)
            {
                foreach (var entry in document?.Root?.Elements("entry") ?? new System.Xml.Linq.XElement[0])
                {
                    var key = (string)entry.Element("key");
                    if (key != null)
                    {
                        defaults[key] = (string)entry.Element("value") ?? string.Empty;
                    }
                }
            }
            return DoneTask.FromResult(null);
        }

        /// <summary>Nothing is fetched, so nothing new is activated.</summary>
        public Task FetchAndActivate() => DoneTask.FromResult(new Java.Lang.Boolean(false));

        public string GetString(string key)
        {
            lock (defaults)
            {
                return key != null && defaults.TryGetValue(key, out var value) ? value : string.Empty;
            }
        }

        public bool GetBoolean(string key)
        {
            // Only "true" in any case counts as true here. Firebase also takes values such as "1",
            // "yes" or "on" as true, so those give false in this stub.
            return bool.TryParse(GetString(key), out var value) && value;
        }

        public long GetLong(string key)
        {
            // A value that is not a whole number gives 0 here, where Firebase throws. A missing
            // key gives 0 in both.
            return long.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : 0;
        }
    }
}
