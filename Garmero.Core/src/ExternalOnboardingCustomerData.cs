/*
 * Onboarding data from an external source: whether identification and selfie documents must be
 * requested, plus prefilled commercial and bank account info.
 */
using Garmero.Core.Models.AccountConfiguration.Information.BankAccount;
using Garmero.Core.Models.AccountConfiguration.Information.Commercial;

namespace Garmero.Core
{
    public class ExternalOnboardingCustomerData
    {
        public bool ShouldRequestIdentificationDocument { get; set; }

        public bool ShouldRequestIdentificationSelfieDocument { get; set; }

        public CommercialInfoDTO CommercialInfo { get; set; }

        public BankAccountInfoModel BankAccountInfo { get; set; }
    }
}
