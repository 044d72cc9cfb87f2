/*
 * Captures one high-accuracy device location on a background task and hands it to a callback, with
 * a Task-based wrapper on top. The shared cancellation source is cancelled and replaced on each
 * call, so a newer request aborts any lookup still running. Failures, including that cancellation,
 * reach the callback as null.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Garmero.Core.Managers
{
    public static class CreditCardTransactionLocationManager
    {
        private static CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        public static void GetCurrentLocation(Action<Location> onLocationCaptured)
        {
            Task.Run(async () =>
            {
                try
                {
                    // Cancelling the old source ends an earlier pending lookup, whose await then
                    // throws and whose callback receives null.
                    _cancellationTokenSource.Cancel();
                    _cancellationTokenSource = new CancellationTokenSource();
                    const GeolocationAccuracy BEST = GeolocationAccuracy.Best;
                    // The lookup gives up after 30 seconds.
                    var timeSpan = new TimeSpan(0, 0, 30);
                    var location = await Geolocation.GetLocationAsync(new GeolocationRequest(BEST, timeSpan), _cancellationTokenSource.Token);

                    onLocationCaptured.Invoke(location);
                }
                catch (Exception exception)
                {
                    onLocationCaptured.Invoke(null);
                    MobileAlertManager.Alert(exception, "LocationService.GetCurrentLocationAsync");
                }
            });
        }

        public static async Task<Location> GetCurrentLocationAsync()
        {
            var sourceTask = new SafeTaskCompletionSource<Location>();

            // The callback completes the task, so awaiting it yields either the location or null.
            GetCurrentLocation(sourceTask.SetResult);

            return await sourceTask.Task;
        }
    }
}
