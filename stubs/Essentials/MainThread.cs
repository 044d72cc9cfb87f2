// Stands in for Xamarin.Essentials.MainThread: work is posted to the main loop's SynchronizationContext
// that the host hands in through MainThread.MainContext; without one it runs inline.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        /// <summary>
        /// The main loop's context, set by the host that plays the device.
        /// </summary>
        public static SynchronizationContext MainContext { get; set; }

        public static bool IsMainThread
        {
            get
            {
                var context = MainContext;
                // With no MainContext every thread counts as the main one, and otherwise only code
                // running under that exact context does; Essentials checks the platform's UI
                // thread instead.
                return context == null || SynchronizationContext.Current == context;
            }
        }

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
            {
                action();
                return;
            }

            MainContext.Post(_ => action(), null);
        }

        public static Task InvokeOnMainThreadAsync(Action action)
        {
            // Typed as Func<object>: a bare lambda returning null binds to the Func<Task<T>>
            // overload, which would then await null.
            return InvokeOnMainThreadAsync<object>((Func<object>)(() =>
            {
                action();
                return null;
            }));
        }

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func)
        {
            if (IsMainThread)
            {
                try
                {
                    return Task.FromResult(func());
                }
                catch (Exception ex)
                {
                    var failed = new TaskCompletionSource<T>();
                    failed.SetException(ex);
                    return failed.Task;
                }
            }

            var source = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            MainContext.Post(_ =>
            {
                try
                {
                    source.SetResult(func());
                }
                catch (Exception ex)
                {
                    source.SetException(ex);
                }
            }, null);
            return source.Task;
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask)
        {
            return InvokeOnMainThreadAsync<object>(async () =>
            {
                await funcTask();
                return null;
            });
        }

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask)
        {
            if (IsMainThread)
            {
                return funcTask();
            }

            var source = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            MainContext.Post(async _ =>
            {
                try
                {
                    source.SetResult(await funcTask());
                }
                catch (Exception ex)
                {
                    source.SetException(ex);
                }
            }, null);
            return source.Task;
        }
    }
}
