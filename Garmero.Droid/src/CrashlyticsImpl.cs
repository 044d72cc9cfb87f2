/*
 * Implements ICrashlyticsUtils by forwarding to the FirebaseCrashlytics singleton. Init tags later
 * reports with the user id and an "email" custom key, and RecordException wraps a .NET exception
 * in a Java Throwable so Crashlytics can record it.
 */
namespace Garmero.Droid
{
    using System;
    using Garmero.Core;
    using Java.Lang;

    public class CrashlyticsImpl : ICrashlyticsUtils
    {
        public void Init(string id, string email)
        {
            global::Firebase.Crashlytics.FirebaseCrashlytics.Instance.SetUserId(id);
            global::Firebase.Crashlytics.FirebaseCrashlytics.Instance.SetCustomKey("email", email);
        }

        public void Log(string message)
        {
            global::Firebase.Crashlytics.FirebaseCrashlytics.Instance.Log(message);
        }

        public void RecordException(System.Exception e)
        {
            global::Firebase.Crashlytics.FirebaseCrashlytics.Instance.RecordException(Throwable.FromException(e));
        }
    }
}
