namespace Garmero.Core.Services
{
    /// <summary>
    /// Decides whether a logged user must confirm who they are (password or fingerprint) before
    /// using the app again: when this device holds the user's app token, or when the account
    /// configuration asks for it.
    /// </summary>
    public static class AccountSecurityService
    {
        public static bool ShouldRequestReauthentication()
        {
            if (!SharedCurrentUser.Logged)
            {
                return false;
            }

            if (TokenAppService.IsSecureDevice())
            {
                return true;
            }

            return UserSharedSettings.AccountConfig?.ShouldRequestFingerprint ?? false;
        }
    }
}
