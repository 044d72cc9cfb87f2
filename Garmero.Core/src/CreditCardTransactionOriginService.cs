/*
 * Builds the parameter dictionary sent with credit card transactions: mobile action, device
 * location as JSON and the first device id. The location comes from GetLocationForRequest, which
 * prefers a recent cached fix and otherwise asks CreditCardTransactionLocationManager for a fresh
 * one; a location that LocationUtils.IsValid rejects aborts the build with
 * CreditCardTransactionInvalidLocation.
 */
using Garmero.Core.Managers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Garmero.Core
{
    public static class CreditCardTransactionOriginService
    {
        public static async Task<Dictionary<string, object>> BuildRequestParameters(ApiMobileActionEnum mobileAction)
        {
            Location locationForRequest = await GetLocationForRequest();

            if (!LocationUtils.IsValid(locationForRequest))
            {
                throw new CreditCardTransactionInvalidLocation();
            }

            var globalParameters = new ApiGlobalParameters();
            var parameters = new Dictionary<string, object>
            {
                { globalParameters.mobileAction, mobileAction.ToString() },
                { globalParameters.geolocationInfo, LocationUtils.ToJson(locationForRequest) },
                { globalParameters.deviceId, ServiceLocator.PhoneUtils.GetDeviceIds()?.FirstOrDefault() }
            };

            // A device without ids still gets its parameters, with a null device id, after the
            // alert is raised.
            if (CollectionUtils.IsNullOrEmpty(ServiceLocator.PhoneUtils.GetDeviceIds()))
            {
                MobileAlertManager.Alert("CreditCardTransactionOriginService.BuildRequestParameters", "Device sem ids");
            }

            return parameters;
        }

        private static async Task<Location> GetLocationForRequest()
        {
            var lastKnownLocation = await Geolocation.GetLastKnownLocationAsync();

            var timeReference = TimeSpan.FromMinutes(5);
            // A cached fix is reused only if it is at most five minutes old in local time; e.g.
            // one taken seven minutes ago triggers a fresh request. If that request yields null,
            // the stale or null cached value is returned and the validity check in
            // BuildRequestParameters decides.
            if (lastKnownLocation == null || (DateFormat.GetDateWithTime() - lastKnownLocation.Timestamp.ToLocalTime()) > timeReference)
            {
                var currentLocation = await CreditCardTransactionLocationManager.GetCurrentLocationAsync();
                if (currentLocation != null)
                {
                    return currentLocation;
                }
            }

            return lastKnownLocation;
        }
    }

    public class CreditCardTransactionInvalidLocation : Exception
    {
    }
}
