/*
 * Bundles the commercial data, business activities, bank account, boleto instructions, interest
 * and payment settings, and critical-action info into one object.
 */
using Garmero.Core.Models.AccountConfiguration.BankSlip;
using Garmero.Core.Models.AccountConfiguration.Information.Commercial;
using Garmero.Core.Models.AccountConfiguration.Information.BankAccount;
using Garmero.Core.Models.AccountConfiguration.Information.BankSlip;
using Garmero.Core.Models.CriticalAction.Authorization;
using System.Collections.Generic;

namespace Garmero.Core.Models.AccountConfiguration.Information
{
    public class InformationsModel
    {
        public CommercialInfoDTO CommercialInfo { get; set; }

        /// <summary>
        /// BusinessActivities is a public field, unlike the other members, which are properties.
        /// </summary>
        public List<BusinessActivityModel> BusinessActivities;

        public BankAccountInfoModel BankAccountInfo { get; set; }

        public BankSlipInfoModel BoletoInfo { get; set; }

        public InterestConfigModel InterestConfig { get; set; }

        public PaymentConfigModel PaymentConfig { get; set; }

        public CriticalActionInfoModel CriticalActionInfo { get; set; }
    }
}
