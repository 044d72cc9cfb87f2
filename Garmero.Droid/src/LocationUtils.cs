/*
 * Asks Google Play services whether the device's location settings meet a high-accuracy request,
 * and watches whether the GPS and network providers are switched on.
 * DisplayRequestLocationSettings hands the settings check to OnCompleteListener, which reports the
 * outcome through the activity's OnLocationRequestResult or starts the system resolution dialog
 * under LOCATION_REQUEST_CODE. ProvidersListener registers itself with the shared
 * AndroidUtils.LocationManager only to hear provider enable and disable events, passing them to
 * the callbacks given to Start.
 */
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.Gms.Tasks;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Garmero.Core;
using Java.Lang;
using System;
using Object = Java.Lang.Object;

namespace Garmero.Droid
{
    public class LocationUtils
    {
        /// <summary>
        /// Request code passed to StartResolutionForResult, so the resolution dialog's result comes
        /// back to the activity tagged with it.
        /// </summary>
        internal const int LOCATION_REQUEST_CODE = 5482;

        public static void DisplayRequestLocationSettings(BaseCompatActivity baseCompatActivity)
        {
            LocationSettingsRequest locationSettingsRequest = new LocationSettingsRequest.Builder()
                .AddLocationRequest(LocationRequest.Create().SetPriority(LocationRequest.PriorityHighAccuracy))
                .SetAlwaysShow(true)
                .Build();

            var result = LocationServices.GetSettingsClient(baseCompatActivity).CheckLocationSettings(locationSettingsRequest);
            result.AddOnCompleteListener(new OnCompleteListener(baseCompatActivity));
        }

        public static bool IsLocationEnabled()
        {
            bool gpsProviderEnabled = false, networkProviderEnabled = false;

            // Each provider is checked in its own try so that an exception from one counts only
            // that provider as off without hiding the other's state.
            try
            {
                gpsProviderEnabled = AndroidUtils.LocationManager.IsProviderEnabled(LocationManager.GpsProvider);
            }
            catch
            {
                //ignored
            }

            try
            {
                networkProviderEnabled = AndroidUtils.LocationManager.IsProviderEnabled(LocationManager.NetworkProvider);
            }
            catch
            {
                //ignored
            }

            return gpsProviderEnabled || networkProviderEnabled;
        }

        public static bool HasGpsProvider()
        {
            // GetProvider returns null when the device has no such provider, whether or not it is
            // switched on.
            return AndroidUtils.LocationManager.GetProvider(LocationManager.GpsProvider) != null;
        }

        public static bool HasNetworkProvider()
        {
            return AndroidUtils.LocationManager.GetProvider(LocationManager.NetworkProvider) != null;
        }
    }

    internal class OnCompleteListener : Object, IOnCompleteListener
    {
        private readonly BaseCompatActivity mBaseCompatActivity;

        public OnCompleteListener(BaseCompatActivity baseCompatActivity)
        {
            mBaseCompatActivity = baseCompatActivity;
        }

        public void OnComplete(Task task)
        {
            try
            {
                // GetResult with the ApiException class rethrows a failed check as ApiException;
                // returning normally means the settings are already satisfied.
                task.GetResult(Class.FromType(typeof(ApiException)));

                mBaseCompatActivity.OnLocationRequestResult(true);
            }
            catch (ApiException exception)
            {
                // Only ApiException is caught here; any other exception from the task propagates
                // out of OnComplete.
                switch (exception.StatusCode)
                {
                    case CommonStatusCodes.Success:
                        mBaseCompatActivity.OnLocationRequestResult(true);
                        break;
                    case CommonStatusCodes.ResolutionRequired:
                        try
                        {
                            // Shows the system dialog that lets the user switch location on; if
                            // launching it fails the caller is told location is unavailable.
                            exception.Cast<ResolvableApiException>().StartResolutionForResult(mBaseCompatActivity, LocationUtils.LOCATION_REQUEST_CODE);
                        }
                        catch
                        {
                            mBaseCompatActivity.OnLocationRequestResult(false);
                        }
                        break;
                    default:
                        mBaseCompatActivity.OnLocationRequestResult(false);
                        break;
                }
            }
        }
    }

    public class ProvidersListener : Object, Android.Locations.ILocationListener
    {
        private Action mOnProviderEnabled, mOnProviderDisable;
        public void Start(Action onProviderEnabled, Action onProviderDisabled)
        {
            // Removing earlier registrations first keeps repeated Start calls from registering
            // this listener twice with the location manager.
            Stop();

            mOnProviderDisable = onProviderDisabled;
            mOnProviderEnabled = onProviderEnabled;

            if (LocationUtils.HasGpsProvider())
            {
                // The maximum interval and distance mean location fixes are effectively never
                // delivered; the registration serves the provider enabled and disabled callbacks.
                AndroidUtils.LocationManager
                    .RequestLocationUpdates(LocationManager.GpsProvider, long.MaxValue, float.MaxValue, this);
            }

            if (LocationUtils.HasNetworkProvider())
            {
                AndroidUtils.LocationManager
                    .RequestLocationUpdates(LocationManager.NetworkProvider, long.MaxValue, float.MaxValue, this);
            }

            // With no provider at all there will never be a callback, so the caller is told right
            // away that location is disabled (a caller may pass no handler for that).
            if (!LocationUtils.HasGpsProvider() && !LocationUtils.HasNetworkProvider())
                onProviderDisabled?.Invoke();
        }

        public void Stop()
        {
            AndroidUtils.LocationManager
                .RemoveUpdates(this);
        }

        public void OnLocationChanged(Location location)
        {
        }

        public void OnProviderDisabled(string provider)
        {
            mOnProviderDisable?.Invoke();
        }

        public void OnProviderEnabled(string provider)
        {
            mOnProviderEnabled?.Invoke();
        }

        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
        }
    }
}
