/*
 * Builds Android Bundles and reads typed values back out of them, storing anything without a
 * native Bundle type as a string. Ints, strings, bools, longs and chars go in natively; decimals
 * go in as culture-formatted text, enums as their int value, and models and other objects as
 * Newtonsoft JSON. Each Put has a matching Get that undoes its encoding, so a value must be read
 * with the counterpart of the method that wrote it.
 */
using Android.OS;
using Garmero.Core;
using Newtonsoft.Json;
using System.Collections.Generic;
using Exception = System.Exception;
using Object = Java.Lang.Object;

namespace Garmero.Droid
{
    public static class BundleUtils
    {
        public static Bundle Create(string parameter, string value)
        {
            Bundle bundle = new Bundle();
            bundle.PutString(parameter, value);
            return bundle;
        }

        public static Bundle Create(string parameter, int value)
        {
            Bundle bundle = new Bundle();
            bundle.PutInt(parameter, value);
            return bundle;
        }

        public static Bundle Create(string parameter, bool value)
        {
            Bundle bundle = new Bundle();
            bundle.PutBoolean(parameter, value);
            return bundle;
        }

        public static Bundle Create(string parameter, Java.IO.ISerializable serializable)
        {
            Bundle bundle = new Bundle();
            bundle.PutSerializable(parameter, serializable);
            return bundle;
        }

        public static Bundle Create(Dictionary<string, object> keyValues)
        {
            Bundle bundle = new Bundle();

            // Each entry goes through Put, so the stored kind follows the value's runtime type,
            // not the dictionary's object declaration.
            foreach (var key in keyValues.Keys)
            {
                bundle.Put(key, keyValues[key]);
            }

            return bundle;
        }

        public static Bundle CreateModel(this object model)
        {
            // Writes under the same PARAM_MODEL key that GetModel reads.
            return Create(IntentModelKeys.PARAM_MODEL, JsonConvert.SerializeObject(model));
        }

        public static Bundle Put(this Bundle bundle, string parameter, object obj)
        {
            // Checks run in this order and the first match wins; any other type, null included,
            // becomes JSON text, so a double 1.5 is stored as the string "1.5" and null as "null".
            if (obj is int)
                bundle.PutInt(parameter, obj.Cast<int>());
            else if (obj is string)
                bundle.PutString(parameter, obj.Cast<string>());
            else if (obj is bool)
                bundle.PutBoolean(parameter, obj.Cast<bool>());
            else if (obj is long)
                bundle.PutLong(parameter, obj.Cast<long>());
            else if (obj is char)
                bundle.PutChar(parameter, obj.Cast<char>());
            else
                bundle.PutString(parameter, JsonConvert.SerializeObject(obj));

            // Returns the same bundle so calls can be chained.
            return bundle;
        }

        public static bool GetBoolString(this Bundle bundle, string key, bool defaultValue)
        {
            try
            {
                string value = bundle.GetString(key);
                // A missing key gives null and so the default; any exception from parsing is also
                // turned into the default by the catch below.
                return value.IsNotNull() ? value.ParseBoolean() : defaultValue;
            }
            catch
            {
                return defaultValue;
            }
        }

        public static decimal GetDecimal(this Bundle bundle, string key, decimal defaultValue)
        {
            string stringDecimal = bundle.GetString(key);
            if (string.IsNullOrEmpty(stringDecimal))
                return defaultValue;

            return stringDecimal.ToDecimal();
        }

        public static void PutDecimal(this Bundle bundle, string key, decimal value)
        {
            bundle.PutString(key, value.ToString(DefaultCulture.Culture));
        }

        public static void PutEnum(this Bundle bundle, string key, System.Enum @enum)
        {
            bundle.PutInt(key, @enum.Cast<int>());
        }

        public static T GetEnum<T>(this Bundle bundle, string key)
        {
            // -1 marks a missing key, so an enum member whose value is -1 reads back as
            // default(T), the zero value of the enum.
            int enumResult = bundle.GetInt(key, -1);
            if (enumResult != -1)
                return enumResult.GetEnum<T>();

            return default;
        }

        public static void PutModel(this Bundle bundle, object model)
        {
            bundle.PutModel(IntentModelKeys.PARAM_MODEL, model);
        }

        public static void PutModel(this Bundle bundle, string key, object model)
        {
            bundle.PutString(key, JsonConvert.SerializeObject(model));
        }

        public static T GetModel<T>(this Bundle bundle)
        {
            return bundle.GetString(IntentModelKeys.PARAM_MODEL).TryDeserializeObject<T>();
        }
    }
}
