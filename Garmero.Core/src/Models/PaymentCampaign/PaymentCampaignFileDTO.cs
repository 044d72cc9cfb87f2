/*
 * Pairs a file Id and Main flag with its image model, as listed in PaymentCampaignDTO.Files.
 */
namespace Garmero.Core.Models.PaymentCampaign
{
    public class PaymentCampaignFileDTO
    {
        public string Id { get; set; }

        public bool Main { get; set; }

        public GarmeroFileModel Image { get; set; }
    }
}
