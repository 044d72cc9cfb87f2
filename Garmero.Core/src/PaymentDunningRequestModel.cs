/*
 * Request body for starting a dunning, with the payment id serialized under "payment". Both
 * constructors set TemporaryFileIdList to an empty list, so callers can add file ids without a
 * null check. The second constructor also sets the dunning type.
 */
using System.Collections.Generic;

namespace Garmero.Core
{
    public class PaymentDunningRequestModel
    {
        [Newtonsoft.Json.JsonProperty("payment")]
        public string PaymentId { get; set; }
        public PaymentDunningType Type { get; set; }
        public string Description { get; set; }
        public List<string> TemporaryFileIdList { get; set; }
        public PaymentDunningRequestCustomerInfoModel CustomerInfo { get; set; }

        public PaymentDunningRequestModel()
        {
            TemporaryFileIdList = new List<string>();
        }

        public PaymentDunningRequestModel(PaymentDunningType dunningType) : this()
        {
            Type = dunningType;
        }
    }
}
