/*
 * Extension helpers that run an Action after a delay on an Android Handler, clear a handler's
 * pending work, or run an action and swallow any exception. The TimeSpan overload truncates to
 * whole milliseconds, so 1.9 ms becomes 1 ms.
 */
using System;
using Android.OS;

namespace Garmero.Droid
{
    public static partial class ActionUtils
    {
        [Obsolete]
        public static void RunAfter(this Action action, int millis)
        {
            new Handler().PostDelayed(() => action.Invoke(), millis);
        }

        public static void RunAfter(this Action action, TimeSpan period)
        {
            new Handler().PostDelayed(action.Invoke, (int)period.TotalMilliseconds);
        }

        public static void RunAfter(this Handler handler, Action action, int millis)
        {
            handler.PostDelayed(() => action.Invoke(), millis);
        }

        public static void RemovePendingActions(this Handler handler)
        {
            // A null token removes every pending callback and message on this handler, not just
            // those posted by RunAfter.
            handler.RemoveCallbacksAndMessages(null);
        }

        public static void Try(this Action action)
        {
            try {
                action.Invoke();
            } catch { }
        }

        public static void Try(this Action action, int millis)
        {
            try
            {
                // Only exceptions raised while scheduling are swallowed here; an exception thrown
                // later, when the delayed action runs, is not caught by this try.
                action.RunAfter(millis);
            }
            catch { }
        }

        public static void Run(this Action action) => action.Try();
    }
}
