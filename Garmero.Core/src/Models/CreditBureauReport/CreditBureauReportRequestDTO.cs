/*
 * Builds the body for requesting a credit bureau report, either empty to be filled in or copied
 * from a CustomerModel.
 */
using Garmero.Core.Models.Customer;
using Newtonsoft.Json;

namespace Garmero.Core.Models.CreditBureauReport
{
    public class CreditBureauReportRequestDTO
    {
        /// <summary>
        /// Sent under the name "customer" and left out of the JSON when null.
        /// </summary>
        [JsonProperty("customer", NullValueHandling = NullValueHandling.Ignore)]
        public string CustomerId { get; set; }

        public string CpfCnpj { get; set; }
        public string State { get; set; }
        public PersonTypeEnum PersonType { get; set; }

        public CreditBureauReportRequestDTO() { }

        /// <summary>
        /// customerModel must not be null; its Id, CpfCnpj, parsed person type and State are copied
        /// as they are.
        /// </summary>
        public CreditBureauReportRequestDTO(CustomerModel customerModel)
        {
            CustomerId = customerModel.Id;
            CpfCnpj = customerModel.CpfCnpj;
            PersonType = customerModel.PersonTypeEnum;
            State = customerModel.State;
        }
    }
}
