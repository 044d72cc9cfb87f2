/*
 * Decides whether to ask for the phone-state permission, and stores a device identifier on the
 * server once for the logged-in user. OnActivityResumed is the entry hook. It calls
 * SaveIdentifierIfNecessary, which either opens ReadPhoneStatePermissionActivity and saves after
 * the grant, or saves at once. Persistent state lives in UserSharedSettings.DeviceIdAlreadySaved,
 * which is set only after the API reports success. GetIdentifiers picks an identifier with a
 * fallback chain: a MediaDrm device id, then the telephony IMEIs or device ids, then
 * AppSharedSettings.DistinctId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Telephony;
using Garmero.Core;
using Garmero.Core.Actions;
using Garmero.Core.Managers;
using Garmero.Droid.Utils.Fingerprint;
using Java.Interop;
using Java.Util;

namespace Garmero.Droid.Managers
{
    public class DeviceIdentifierManager
    {

        public static void OnActivityResumed(BaseCompatActivity activity)
        {
            // Skipping the permission activity itself keeps its own resume from starting another
            // copy of that activity.
            if (activity.GetType() == typeof(ReadPhoneStatePermissionActivity))
            {
                return;
            }
            
            if (!IsNecessaryRequestReadPhoneStatePermission())
            {
                return;
            }

            SaveIdentifierIfNecessary();
        }

        public static void SaveIdentifierIfNecessary()
        {
            GarmeroMainThread.InvokeOnMainThread(async () =>
            {
                if (IsNecessaryRequestReadPhoneStatePermission())
                {
                    var activity = await ActivityUtils.StartActivity<ReadPhoneStatePermissionActivity>();

                    activity.OnPermissionGranted = async () => { await SaveIdentifier(); };
                }
                else
                {
                    await SaveIdentifier();
                }
            });
        }

        /// <summary>
        /// True only if all of these hold: a user is logged in, config exists, the id is not saved
        /// yet, no MediaDrm id can be read, the permission is not granted, and the document status
        /// is not REJECTED. For example, a logged-in user on a device where MediaDrm throws and the
        /// permission is denied gets true. Each call builds a MediaDrm instance through
        /// TryGetMediaDrmUniqueId.
        /// </summary>
        public static bool IsNecessaryRequestReadPhoneStatePermission()
        {
            if (!SharedCurrentUser.Logged)
            {
                return false;
            }

            if (!SharedUserConfig.HasConfig)
            {
                return false;
            }

            if (UserSharedSettings.DeviceIdAlreadySaved)
            {
                return false;
            }

            if (TryGetMediaDrmUniqueId() != null)
            {
                return false;
            }

            if (Phone.HasPermission(Android.Manifest.Permission.ReadPhoneState) ||
                SharedCustomerRegisterStatus.DocumentStatus == StatusEnum.REJECTED)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same checks as the first three in IsNecessaryRequestReadPhoneStatePermission, without
        /// the permission and DRM checks. Saving may proceed whichever identifier source is
        /// available.
        /// </summary>
        private static bool CanSaveIdentifier()
        {
            if (!SharedCurrentUser.Logged)
            {
                return false;
            }

            if (!SharedUserConfig.HasConfig)
            {
                return false;
            }

            if (UserSharedSettings.DeviceIdAlreadySaved)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a one-item list with the Base64 DRM id when one can be read. An empty IMEI list,
        /// or null after an exception, falls back to DistinctId. The list entries themselves are
        /// not checked for null.
        /// </summary>
        public static List<string>? GetIdentifiers()
        {
            var drm = TryGetMediaDrmUniqueId();

            if (!string.IsNullOrEmpty(drm))
            {
                return new List<string>() {drm!};
            }
            
            var imeis = TryGetDeviceImeis();

            if (imeis != null && imeis.Any())
            {
                return imeis;
            }
            
            return new List<string>() {AppSharedSettings.DistinctId};
        }

        /// <summary>
        /// Checked again here because the grant callback can run long after the first check, when
        /// the user may have logged out or the id may already be saved.
        /// </summary>
        private static async Task SaveIdentifier()
        {
            if (!CanSaveIdentifier())
            {
                return;
            }

            var response = await ApiUserActions.SaveCustomerImei();
            
            // The flag is only set on success, so a failed request is tried again on a later
            // resume.
            if (response.ResponseRequest)
            {
                UserSharedSettings.DeviceIdAlreadySaved = true;
            }

        }

        /// <summary>
        /// From API 26 it uses GetImei for each slot, on API 23 to 25 GetDeviceId for each slot,
        /// and below that the single DeviceId. If PhoneCount is 0 on API 23 or later, the list
        /// comes back empty. Any exception is reported through MobileAlertManager and turns into
        /// null.
        /// </summary>
        private static List<string>? TryGetDeviceImeis()
        {
            var telephonyManager = AndroidUtils.TelephonyManager;

            try
            {
                var identifiers = new List<string>();

                if ((int) Build.VERSION.SdkInt >= (int) BuildVersionCodes.O)
                {
                    for (int i = 0; i < telephonyManager.PhoneCount; i++)
                    {
                        identifiers.Add(telephonyManager.GetImei(i));
                    }

                    return identifiers;
                }

                if ((int) Build.VERSION.SdkInt >= (int) BuildVersionCodes.M)
                {
                    for (int i = 0; i < telephonyManager.PhoneCount; i++)
                    {
                        identifiers.Add(telephonyManager.GetDeviceId(i));
                    }

                    return identifiers;
                }
                
                identifiers.Add(telephonyManager.DeviceId);
                return identifiers;
            }
            catch (Exception ex)
            {
                MobileAlertManager.Alert(ex, "DeviceIdentifierManager.TryGetDeviceImei");
            }

            return null;
        }

        private static string? TryGetMediaDrmUniqueId()
        {
            try
            {
                // The two longs form the UUID of the DRM scheme to open; the returned property
                // bytes are Base64-encoded so they can be sent as a string.
                using (UUID uuid = new UUID(-1301668207276963122L, -6645017420763422227L))
                {
                    using (MediaDrm mediaDrm = new MediaDrm(uuid))
                    {
                        return Convert.ToBase64String(mediaDrm.GetPropertyByteArray("deviceUniqueId"));
                    }
                }   
            }
            catch (Exception ex)
            {
                // The error is reported and null is returned, which makes the permission request
                // path necessary.
                MobileAlertManager.Alert(ex, "DeviceIdentifierManager.GetMediaDrmUniqueId");
            }
            return null;
        }
    }
}
