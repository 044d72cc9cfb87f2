/*
 * Extension helpers for Android Intent and Bundle. They copy extras into a dictionary, recognise
 * pushes sent by "garmero", and pass models, ids, decimals and enums through extras. Models travel
 * as Newtonsoft.Json strings under a caller-supplied key, or under IntentModelKeys.PARAM_MODEL by
 * default. Decimals are stored as culture-formatted strings and enums as ints. Most getters return
 * default instead of throwing when data is missing or malformed.
 */
using Android.Content;
using Android.OS;
using Garmero.Core;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Garmero.Droid
{
    public static class IntentUtils
    {
        /// <summary>
        /// Copies each extra key with its raw boxed value; a null intent yields null rather than an
        /// empty dictionary.
        /// </summary>
        public static Dictionary<string, object> GetExtrasToDictionary(this Intent intent)
        {
            if (intent is null)
                return null;

            Dictionary<string, object> extras = new Dictionary<string, object>();
            foreach (string key in intent.Extras.KeySet())
            {
                object value = intent.Extras.Get(key);
                extras.Add(key, value);
            }
            return extras;
        }

        public static bool GetBooleanExtra(this Intent intent, string key)
        {
            if (ObjectUtils.IsNull(intent) || ObjectUtils.IsNull(intent.Extras))
                return false;

            // The value is stringified and then parsed case-insensitively, so a stored boolean
            // true or a string such as "TRUE" gives true. A missing key or any other text gives
            // false.
            if (bool.TryParse(intent.Extras.Get(key)?.ToString(), out bool result))
                return result;

            return false;
        }

        public static bool IsGARMEROPush(this Bundle bundle)
        {
            if (bundle is null)
                return false;

            string bundleSender = bundle.GetString("gcm.notification.sender");
            // Only a push whose "gcm.notification.sender" is exactly "garmero" counts; the match
            // is case-sensitive.
            if (!(bundleSender is null) && bundleSender == "garmero")
                return true;

            return false;
        }
        /// <summary>
        /// A missing key passes null to JsonConvert, which throws; that and any invalid JSON both
        /// end in default(T).
        /// </summary>
        public static T DeserializeObject<T>(this Intent intent, string key)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(intent.GetStringExtra(key));
            }
            catch
            {
                return default;
            }
        }

        public static void PutModel(this Intent intent, object model)
        {
            intent.PutModel(IntentModelKeys.PARAM_MODEL, model);
        }

        public static void PutModel(this Intent intent, string key, object model)
        {
            intent.PutExtra(key, JsonConvert.SerializeObject(model));
        }

        public static T GetModel<T>(this Intent intent)
        {
            if (!intent.HasExtraWithKey(IntentModelKeys.PARAM_MODEL))
                return default;

            return intent.GetModel<T>(IntentModelKeys.PARAM_MODEL);
        }

        public static bool TryGetModel<T>(this Intent intent, out T model)
        {
            return intent.TryGetModel(IntentModelKeys.PARAM_MODEL, out model);
        }

        /// <summary>
        /// Returns true only when the extra exists and deserializes to a non-null value; on every
        /// other path model stays default.
        /// </summary>
        public static bool TryGetModel<T>(this Intent intent, string key, out T model)
        {
            model = default;

            if (intent.HasModel(key))
            {
                model = intent.GetModel<T>(key);

                if (ObjectUtils.IsNull(model))
                    return false;

                return true;
            }

            return false;
        }

        public static bool HasModel(this Intent intent)
        {
            return intent.HasModel(IntentModelKeys.PARAM_MODEL);
        }

        /// <summary>
        /// Checks only that the key exists, not that its value is valid JSON for any type.
        /// </summary>
        public static bool HasModel(this Intent intent, string key)
        {
            return intent.HasExtra(key);
        }

        public static void PutModelId(this Intent intent, string id)
        {
            intent.PutExtra(IntentModelKeys.PARAM_ID, id);
        }

        public static string GetModelId(this Intent intent)
        {
            return intent.GetStringExtra(IntentModelKeys.PARAM_ID);
        }

        /// <summary>
        /// A missing or empty string gives defaultValue, so a stored "0" and an absent extra with
        /// the default of 0 look the same.
        /// </summary>
        public static decimal GetDecimalExtra(this Intent intent, string key, decimal defaultValue = 0)
        {
            string extra = intent.GetStringExtra(key);

            if (string.IsNullOrEmpty(extra))
                return defaultValue;
            else
                return extra.ToDecimal();
        }

        public static void PutExtra(this Intent intent, string key, decimal value)
        {
            // Stored as a string formatted with DefaultCulture.Culture, which GetDecimalExtra
            // reads back as a string extra.
            intent.PutExtra(key, value.ToString(DefaultCulture.Culture));
        }

        public static T GetModel<T>(this Intent intent, string key)
        {
            try
            {
                // Replace makes Json.NET build fresh collections and objects instead of filling
                // ones the constructor already set up. For example, a list initialised to ["a"]
                // with JSON ["a"] ends as ["a"], not ["a","a"].
                var settings = new JsonSerializerSettings
                {
                    ObjectCreationHandling = ObjectCreationHandling.Replace
                };

                return JsonConvert.DeserializeObject<T>(intent.GetStringExtra(key), settings);
            }
            catch
            {

            }
            // Reached after any deserialization error, which is swallowed.
            return default;
        }

        public static void PutEnum(this Intent intent, string key, Enum @enum)
        {
            // Stored as its integer value, which is the form GetEnum reads back with GetIntExtra.
            intent.PutExtra(key, @enum.Cast<int>());
        }

        public static T GetEnum<T>(this Intent intent, string key)
        {
            // -1 marks a missing extra, so an enum stored with the value -1 also comes back as
            // default(T).
            int result = intent.GetIntExtra(key, -1);

            if (result != -1)
            {
                return result.GetEnum<T>();
            }

            return default;
        }

        public static bool HasExtraWithKey(this Intent intent, string key)
        {
            // Null-safe: a null intent reports false instead of throwing.
            return !(intent is null) && intent.HasExtra(key);
        }
    }
}
