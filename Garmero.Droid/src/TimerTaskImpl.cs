/*
 * Wraps an Action as a Java TimerTask; Run invokes it on the Timer's own thread.
 */
using System;

namespace Garmero.Droid
{
    internal class TimerTaskImpl : Java.Util.TimerTask
    {
        private readonly Action OnRun;

        public TimerTaskImpl(Action onRun)
        {
            OnRun = onRun;
        }

        public override void Run()
        {
            OnRun();
        }
    }
}
