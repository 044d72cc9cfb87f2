/*
 * Reports whether the credit bureau report is available, and treats a missing report config in the
 * shared account settings as unavailable.
 */
namespace Garmero.Core.Services
{
    public static class CreditBureauReportService
    {
        public static bool IsAvailable()
        {
            if (UserSharedSettings.AccountConfig.CreditBureauReportConfig == null)
            {
                return false;
            }

            return UserSharedSettings.AccountConfig.CreditBureauReportConfig.IsAvailable;
        }
    }
}
