/*
 * Reports the account's third-party sign-in integrations from UserSharedSettings.AccountConfig,
 * re-read on every access; HasGoogleIntegration returns the Google flag directly.
 */
namespace Garmero.Core {

    public class SharedThirdPartyAuthentication {
        public static bool HasAnyIntegration {
            get {
                return UserSharedSettings.AccountConfig.ThirdPartyAuthentication.HasAnyIntegration();
            }
        }

        public static bool HasGoogleIntegration {
            get {
                return UserSharedSettings.AccountConfig.ThirdPartyAuthentication.Google;
            }
        }
    }
}
