/*
 * References an uploaded temporary file by public id, sent as "tempFilePublicId", and flags with
 * "main" whether it is the campaign's main file.
 */
using Newtonsoft.Json;

namespace Garmero.Core.Models.PaymentCampaign.Request
{
    public class PaymentCampaignRequestFile
    {
        [JsonProperty("tempFilePublicId")]
        public string PublicId { get; set; }

        [JsonProperty("main")]
        public bool IsMain { get; set; }

        public PaymentCampaignRequestFile(string publicId, bool isMain)
        {
            PublicId = publicId;
            IsMain = isMain;
        }
    }
}
