/*
 * Payment dunning settings: an overall fee percentage, overdue and dunning day limits, a
 * documentation flag, and a list of per-type fees.
 */
using System.Collections.Generic;

namespace Garmero.Core.Models.Account.Configuration
{
    public class PaymentDunningConfig
    {
        public decimal FeePercentage { get; set; }
        public int MinOverdueDays { get; set; }
        public int MaxOverdueDays { get; set; }
        public int MaxDunningDays { get; set; }
        public bool ShouldRequestDocumentation { get; set; }
        public List<PaymentDunningFeeConfig> TypeFeeList { get; set; }
    }

    public class PaymentDunningFeeConfig
    {
        public string Type { get; set; }
        public decimal FeeValue { get; set; }
        public decimal FeePercentage { get; set; }

        /// <summary>
        /// Parsed from the Type string on every read rather than stored, with GetEnum doing the
        /// conversion.
        /// </summary>
        public PaymentDunningType TypeEnum => Type.GetEnum<PaymentDunningType>();
    }
}
