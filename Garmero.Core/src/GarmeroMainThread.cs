/*
 * Thin wrappers over Xamarin.Essentials MainThread that run delegates on the UI thread. Most
 * overloads return awaitable tasks. The Func<Task> overload and InvokeOnMainThread are
 * fire-and-forget. RunAfter combines these with CancellableTask for a delayed UI action.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Garmero.Core;

public static class GarmeroMainThread
{
    public static async Task<T> InvokeOnMainThreadAsync<T>(Func<T> func)
    {
        return await MainThread.InvokeOnMainThreadAsync(func);
    }

    public static async Task InvokeOnMainThreadAsync(Action action)
    {
        await MainThread.InvokeOnMainThreadAsync(action);
    }

    public static async Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> func)
    {
        return await MainThread.InvokeOnMainThreadAsync(func);
    }

    /// <summary>
    /// Returns immediately: the dispatch is started from a Task.Run task that is discarded. Callers
    /// cannot await completion or observe exceptions from func.
    /// </summary>
    public static void InvokeOnMainThreadAsync(Func<Task> func)
    {
        _ = Task.Run(async () =>
        {
            await MainThread.InvokeOnMainThreadAsync(func);
        });
    }

    /// <summary>
    /// Runs asynchronously through the fire-and-forget overload, so this returns before action has
    /// necessarily run.
    /// </summary>
    public static void InvokeOnMainThread(Action action)
    {
        InvokeOnMainThreadAsync(async () =>
        {
            action();
            await Task.FromResult(true);
        });
    }

    public static CancellableTask RunAfter(Action action, TimeSpan delay)
    {
        // The callback given to CancellableTask posts action to the main thread rather than
        // running it on the calling thread.
        return CancellableTask.Create(() =>
        {
            InvokeOnMainThread(action);
        }, delay);
    }
}
