/*
 * Schedules actions on Android message loops: delayed posts on the calling thread's looper, and
 * handlers tied to the main looper.
 */
using System;
using Android.OS;

namespace Garmero.Droid
{
    public static partial class ActionUtils
    {
        /// <summary>
        /// Without a delay given, waits 300 ms.
        /// </summary>
        public static void RunAfter(Action toRun, long delayMilliseconds = 300)
        {
            try
            {
                // A Handler built without a Looper binds to the calling thread's looper; on a
                // thread without one the constructor throws and the catch reports it.
                new Handler().PostDelayed(toRun, delayMilliseconds);
            }
            catch (Exception e)
            {
                Core.Managers.MobileAlertManager.Alert(e, "ActivityUtils.RunAfter");
            }
        }

        public static Handler CreateHandlerBound()
        {
            return new Handler(Looper.MainLooper);
        }
    }
}
