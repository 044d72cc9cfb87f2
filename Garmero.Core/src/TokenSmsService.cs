/*
 * Reports whether the account config allows the SMS token as the authorization device.
 */
namespace Garmero.Core;

public class TokenSmsService
{
    public static bool CanUseTokenSmsAsAuthorizationDevice()
    {
        return UserSharedSettings.AccountConfig.CanUseSmsTokenAsAuthorizationDevice;
    }
}
