/*
 * Wraps a C# Action as a Java Runnable so it can be handed to Android listener APIs.
 */
using System;
using Java.Lang;

namespace Garmero.Droid.Views.CameraX.Implementations
{
    class RunnableImpl : Java.Lang.Object, IRunnable
    {
        public Action OnRun;

        public RunnableImpl(Action onRun)
        {
            OnRun = onRun;
        }

        public void Run()
        {
            OnRun();
        }
    }
}
