/*
 * Filters customers by identifier, and optionally by person type and by whether a CPF/CNPJ is
 * present.
 */
namespace Garmero.Core.Models.Customer
{
    public class CustomerFilterDTO
    {
        public string CustomerIdentifier { get; set; }
        public PersonTypeEnum? PersonType { get; set; }
        public bool? HasCpfCnpj { get; set; }
    }
}
