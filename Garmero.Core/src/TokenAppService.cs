/*
 * Generates and uses six-digit TOTP codes for token-app authorization of critical actions. The
 * shared secret comes from the app customer config and is decrypted before use. The clock is
 * corrected by the stored offset between the device and the Garmero server. TryAuthorizeOperation
 * needs a secure device, takes a fresh code from GetAuthorizationToken, and sends it with the
 * action ID to the API. SaveTimeDifferenceBetweenDeviceAndGarmeroIfNecessary maintains the offset
 * that BuildTotp reads.
 */
using System;
using System.Threading.Tasks;
using Garmero.Core.Extensions;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using Garmero.Core.Services;
using OtpNet;

namespace Garmero.Core;

public class TokenAppService
{
    /// <summary>
    /// The TOTP uses a 30-second step, SHA-1 and 6 digits. A time correction applies only when an
    /// offset is stored. For example, a stored +2000 ms makes codes follow a clock two seconds
    /// ahead of the device.
    /// </summary>
    public static Totp BuildTotp()
    {
        TimeCorrection timeCorrection = null;
        if (UserSharedSettings.TimeDifferenceBetweenDeviceAndGarmero.HasValue)
        {
            var currentUtcDateTime = DateTime.UtcNow;
            timeCorrection = new TimeCorrection(currentUtcDateTime.AddMilliseconds(UserSharedSettings.TimeDifferenceBetweenDeviceAndGarmero.Value), DateTime.UtcNow);
        }

        return new Totp(Base32Encoding.ToBytes(GetDecryptedSecretKey()), 30, OtpHashMode.Sha1, 6, timeCorrection);
    }

    /// <summary>
    /// Equivalent to IsSecureDevice, which already requires HasTokenAppEnabled.
    /// </summary>
    public static bool CanShowTokenAppFeature()
    {
        return HasTokenAppEnabled() && IsSecureDevice();
    }

    public static bool HasTokenAppEnabled()
    {
        return UserSharedSettings.AuthorizationDevice?.IsTokenApp ?? false;
    }

    public static bool IsSecureDevice()
    {
        // HasTokenAppEnabled must come first. HasSecretKey reads
        // UserSharedSettings.AuthorizationDevice.Id without a null check, and the short-circuit
        // skips that read when the device is null.
        return HasTokenAppEnabled() && HasSecretKey();
    }

    /// <summary>
    /// Near the end of a 30-second window, this waits for the next window so the code does not
    /// expire in transit. For example, with 3 seconds left it waits 3500 ms and then computes the
    /// code from the new current time.
    /// </summary>
    public static async Task<string> GetAuthorizationToken()
    {
        var totp = BuildTotp();

        var totpRemainingSeconds = totp.RemainingSeconds(DateTime.UtcNow);
        if (totpRemainingSeconds <= 5)
        {
            await Task.Delay((int)TimeSpan.FromSeconds(totpRemainingSeconds).TotalMilliseconds + 500);
        }

        return totp.ComputeTotp(DateTime.UtcNow);
    }

    /// <summary>
    /// Returns false when the device is not secure, the action is missing or the API call fails.
    /// Otherwise it returns true only when the grouped action's status is AUTHORIZED.
    /// </summary>
    public static async Task<bool> TryAuthorizeOperation(CriticalActionModel criticalActionModel, Action<string> updateDialogMessageAction)
    {
        if (!IsSecureDevice())
        {
            return false;
        }

        if (criticalActionModel is null)
        {
            return false;
        }

        // The pauses around the dialog update give the message time to be seen before the network
        // call.
        await Task.Delay(500);
        updateDialogMessageAction("Autorizando operação\nvia " + SharedAuthorizationDevice.AuthorizationTypeName);
        await Task.Delay(500);

        var id = criticalActionModel.Id;
        var otp = await GetAuthorizationToken();
        var authorizationResponse = await ApiCriticalActionActions.GroupAndAuthorize(id, otp);

        if (!authorizationResponse.GetResponse(out CriticalActionGroupModel criticalActionGroupModel))
        {
            return false;
        }

        return criticalActionGroupModel.StatusEnum == StatusEnum.AUTHORIZED;
    }

    /// <summary>
    /// The offset is stored as server time minus device time, so a positive value means the server
    /// is ahead. Nothing is saved when no user is logged in.
    /// </summary>
    public static void SaveTimeDifferenceBetweenDeviceAndGarmeroIfNecessary(DateTime garmeroDateTimeInUtc)
    {
        if (!SharedCurrentUser.Logged) return;

        var currentDateTimeInUtc = DateTime.UtcNow;
        var timeDifference = garmeroDateTimeInUtc - currentDateTimeInUtc;
        // TotalMinutes is a double, so this is true only for an exactly zero difference. In that
        // case the stored offset is cleared and BuildTotp applies no correction.
        if (timeDifference.TotalMinutes == 0)
        {
            UserSharedSettings.TimeDifferenceBetweenDeviceAndGarmero = null;
            return;
        }

        UserSharedSettings.TimeDifferenceBetweenDeviceAndGarmero = timeDifference.TotalMilliseconds;
    }

    /// <summary>
    /// Shows the activation request only when the device is ACTIVE, has no update under
    /// analysis, is not already secured and has an admin module. A locked device also needs selfie
    /// requests to be allowed, and the request is skipped when SMS token can be the authorization
    /// device.
    /// </summary>
    public static bool CanShowTokenAppActivationRequest(AuthorizationDeviceModel authorizationDeviceModel, bool hasAuthorizationDeviceUpdateRequestInAnalysis)
    {
        // The checks stop at the first failing one. The SMS-token check is last and inverts its
        // result.
        if (authorizationDeviceModel is null) return false;
        if (authorizationDeviceModel.StatusEnum != StatusEnum.ACTIVE) return false;
        if (hasAuthorizationDeviceUpdateRequestInAnalysis) return false;
        if (IsSecureDevice()) return false;
        if (authorizationDeviceModel.Locked && !DeviceUpdateRequestService.CanRequestWithSelfie()) return false;
        if (!SharedModules.HasAdmin()) return false;
        return !TokenSmsService.CanUseTokenSmsAsAuthorizationDevice();
    }

    /// <summary>
    /// Prefers the direct secret key and falls back to the config's authorization device key. It
    /// returns null when neither exists.
    /// </summary>
    private static string GetDecryptedSecretKey()
    {
        var appCustomerConfigSecretKey = SharedAppCustomerConfig.TokenAppSecretKey ?? SharedAppCustomerConfig.TokenAppAuthorizationDevice?.SecretKey;
        if (ObjectUtils.IsNull(appCustomerConfigSecretKey))
        {
            return null;
        }

        return CryptographyUtils.DecryptTokenAppSecretKey(appCustomerConfigSecretKey);
    }

    private static bool HasSecretKey()
    {
        if (!StringUtils.IsNullOrEmpty(SharedAppCustomerConfig.TokenAppSecretKey))
        {
            return true;
        }

        // Without a direct key, the config's device key counts only when that device's ID matches
        // the user's current authorization device.
        return SharedAppCustomerConfig.TokenAppAuthorizationDevice is not null && SharedAppCustomerConfig.TokenAppAuthorizationDevice.Id == UserSharedSettings.AuthorizationDevice.Id;
    }
}
