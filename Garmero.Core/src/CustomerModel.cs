/*
 * Describes a customer record, including the permissions and reasons the server sends for editing
 * or deleting it, and validates the fields required on entry. PersonType is stored as a string and
 * parsed into an enum on read. Two small side types carry a customer feature flag and an account
 * group's id and name.
 */
using Garmero.Core.Models.Error;
using System.Collections.Generic;

namespace Garmero.Core
{
    public class CustomerFeatureModel
    {
        public bool Invoice { get; set; }
    }

    public class CustomerModel
    {
        public bool CanDelete { get; set; }

        public bool CanEdit { get; set; }

        /// <summary>
        /// The @ prefix lets the keyword object serve as an identifier. The property's actual name
        /// is "object", which is the name reflection-based serializers see.
        /// </summary>
        public string @object { get; set; }

        public string Id { get; set; }

        public string Name { get; set; }

        public string Email { get; set; }

        public string Company { get; set; }

        public string Phone { get; set; }

        public string MobilePhone { get; set; }

        public string Address { get; set; }

        public string AddressNumber { get; set; }

        public string AdditionalEmails { get; set; }

        public string Complement { get; set; }

        public string Province { get; set; }

        public string PostalCode { get; set; }

        public string CpfCnpj { get; set; }

        public string PersonType { get; set; }

        public bool Deleted { get; set; }

        public bool NotificationDisabled { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Country { get; set; }

        public bool HasOverduePayments { get; set; }

        public int PaymentCount { get; set; }

        public bool HasAnyMandatoryNotification { get; set; }

        public string CannotBeDeletedReason { get; set; }

        public string CannotEditReason { get; set; }

        public List<GarmeroErrorDTO> CreditBureauReportCanBeDisplayedValidation { get; set; }

        public List<GarmeroErrorDTO> CreditBureauReportRequestValidation { get; set; }

        public bool IsNewCustomer { get; set; }

        public bool IsImportFromContacts { get; set; }

        public PersonTypeEnum PersonTypeEnum {
            get
            {
                return EnumUtils.GetEnum<PersonTypeEnum>(this.PersonType);
            }
        }

        /// <summary>
        /// Runs all four checks regardless of earlier failures and returns every message together.
        /// Company, phone, address and location fields are not checked.
        /// </summary>
        public ValidationResponse Validate()
        {
            ValidationResponse _response = new ValidationResponse();

            if (string.IsNullOrEmpty(this.Name) || string.IsNullOrEmpty(this.Email) || string.IsNullOrEmpty(this.CpfCnpj) || string.IsNullOrEmpty(this.MobilePhone))
            {
                _response.AddError("Informações do cliente incompletas. Por favor, preencha todos os campos.");
            }

            if (!EmailValidator.Validate(this.Email))
            {
                _response.AddError("O email informado é inválido");
            }

            // CpfCnpj passes when either validator accepts it, so the one field can hold either
            // document kind. The message appears only when both validators reject the value.
            if (!CpfValidator.Validate(this.CpfCnpj) && !CnpjValidator.Validate(this.CpfCnpj))
            {
                _response.AddError("O Cpf/Cnpj informado é inválido");
            }

            if (!MobilePhoneValidator.Validate(this.MobilePhone))
            {
                _response.AddError("O Celular informado é inválido");
            }
            
            return _response;
        }
    }

    public class CustomerAccountGroup
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
