/*
 * Carries campaign settings in a request, with billing, charge and cycle typed as enums rather
 * than the strings PaymentCampaignDTO stores.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Garmero.Core.Models.PaymentCampaign.Request
{
    public class PaymentCampaignRequestDTO
    {
        public BillingTypeEnum BillingType { get; set; }

        public ChargeTypeEnum ChargeType { get; set; }

        public CycleEnum SubscriptionCycle { get; set; }

        public string Description { get; set; }

        public int DueDateLimitDays { get; set; }

        public int MaxInstallmentCount { get; set; }

        public string Name { get; set; }

        public decimal? Value { get; set; }

        public string EndDate { get; set; }

        /// <summary>
        /// Serialized as temporaryFileList, although each entry here is a
        /// PaymentCampaignRequestFile.
        /// </summary>
        [JsonProperty("temporaryFileList")]
        public List<PaymentCampaignRequestFile> Images { get; set; }
    }
}
