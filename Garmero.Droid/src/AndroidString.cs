/*
 * Resolves Android string resources through the shared GarmeroAndroid.Context, either by numeric
 * id or by a name looked up at runtime, and formats them with arguments. Enum values are turned
 * into resource names of the form "type_value" so that Translate can find a localized text for
 * each value. When no text exists, Translate throws in debug mode; otherwise it raises an alert
 * and falls back to a generic not-mapped string.
 */
namespace Garmero.Droid
{
    using System;
    using Android.Content;
    using Garmero.Core;
    using Garmero.Core.Managers;

    /// <summary>
    /// String resource lookups through GarmeroAndroid.Context.
    /// </summary>
    public static class AndroidString
    {
        public static string Get(this int resId)
        {
            return GarmeroAndroid.Context.GetString(resId);
        }

        /// <summary>
        /// Calls string.Format without a culture, so the current thread culture applies, unlike the
        /// Format overloads below, which pass DefaultCulture.Culture.
        /// </summary>
        public static string Get(int resId, params object[] args)
        {
            return string.Format(GarmeroAndroid.Context.GetString(resId), args);
        }

        /// <summary>
        /// GetIdentifier returns 0 for an unknown name, and GetString(0) then throws
        /// Resources.NotFoundException. That exception, or any failure while formatting, is caught
        /// here and turned into null, which Translate treats as a missing text.
        /// </summary>
        public static string Get(string resName, params object[] args)
        {
            try
            {
                Context context = GarmeroAndroid.Context;

                return Get(context.Resources.GetIdentifier(resName, "string", context.PackageName), args);
            }
            catch
            {
                return null;
            }
        }

        public static string Format(int resId, object arg)
        {
            return string.Format(DefaultCulture.Culture, AndroidString.Get(resId), arg);
        }

        public static string Format(int resId, params object[] args)
        {
            return string.Format(DefaultCulture.Culture, AndroidString.Get(resId), args);
        }

        public static string Format(string str, params object[] args)
        {
            return string.Format(DefaultCulture.Culture, str, args);
        }

        /// <summary>
        /// Example: for an enum type PaymentStatusEnum with value Paid, if SplitInCapitalLetters
        /// yields "Payment", "Status" and "Enum", joining and lowercasing gives
        /// "payment_status_enum". Removing "_enum" leaves "payment_status", and the result is
        /// "payment_status_Paid"; the value part keeps its original case.
        /// </summary>
        public static string ToResourceName(this Enum @enum)
        {
            var splitEnumName = @enum.GetType().Name.SplitInCapitalLetters();
            string enumResourceName = string.Join("_", splitEnumName).ToLower();

            if (enumResourceName.Contains("_enum"))
                enumResourceName = enumResourceName.Replace("_enum", string.Empty);

            return $"{enumResourceName}_{@enum}";
        }

        public static string Translate(Enum @enum, params object[] args)
        {
            string enumResourceName = @enum.ToResourceName();

            string translatedString = Get(enumResourceName, args);
            // An empty resource text counts as missing, the same as a failed lookup.
            if (string.IsNullOrEmpty(translatedString))
            {
                if (App.DebugMode)
                    throw new Exception($"Status não tratado: {enumResourceName} - {@enum}");
                else
                {
                    MobileAlertManager.Alert($"{nameof(AndroidString)}.{nameof(Translate)}", $"Status não tratado: {enumResourceName} - {@enum}");
                    // Reached only outside debug mode; the generic status_not_mapped text keeps
                    // the UI showing something after the alert is raised.
                    return Get(Resource.String.status_not_mapped);
                }
            }

            return translatedString;
        }
    }
}
