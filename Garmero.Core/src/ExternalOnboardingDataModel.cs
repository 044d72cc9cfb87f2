/*
 * Holds the editable state of an external onboarding form and turns it into a register request
 * through BuildCommercialInfo. The first constructor copies customer data in. It chains to the
 * parameterless constructor first, which creates Address and BankAccountInfo. Company type is read
 * from RevenueService when that is set, else from the stored CompanyType. IsMeiOrIndividual and
 * the request builder both use that same lookup. The constructor fills either Cpf or Cnpj
 * according to person type, and CpfCnpj picks whichever is present.
 */
using System.Collections.Generic;
using Garmero.Core.Models.AccountConfiguration.Information.BankAccount;
using Garmero.Core.Models.AccountConfiguration.Information.Commercial;

namespace Garmero.Core
{
    public class ExternalOnboardingDataModel
    {
        public PersonTypeEnum? PersonType { get; set; }
        public string Cpf { get; set; }
        public string Cnpj { get; set; }
        public string Name { get; set; }
        public string Company { get; set; }
        public CompanyType? CompanyType { get; set; }
        public AddressModel Address { get; set; }
        public string BirthDate { get; set; }
        public string Email { get; set; }
        public string MobilePhone { get; set; }
        public CommercialInfoDTO RevenueService { get; set; }
        public BusinessActivityType? BusinessActivityType { get; set; }
        public BusinessActivityModel BusinessActivity { get; set; }
        public string BusinessActivityDescription { get; set; }
        public List<BusinessActivityModel> BusinessActivities { get; set; }
        public bool PhoneValidationSkipped { get; set; }
        public BankAccountInfoModel BankAccountInfo { get; set; }
        public bool IsThirdPartyBankAccountInfo { get; set; }
        public bool? ShouldShowRequestDocumentMessage { get; set; }
        public bool? ShouldShowRequestActivationMessage { get; set; }
        public bool ShouldRequestIdentificationDocument { get; set; }
        public bool ShouldRequestBusinessActivity { get; set; }
        public bool ShouldRequestIdentificationSelfieDocument { get; set; }
        public IdentificationDocumentType? IdentificationDocumentType { get; set; }
        public List<DocumentModel> PendingDocuments { get; set; }
        /// <summary>
        /// Prefers Cpf and falls back to Cnpj only when Cpf is null, so an empty but non-null Cpf
        /// still wins.
        /// </summary>
        public string CpfCnpj => Cpf ?? Cnpj;

        /// <summary>
        /// customerData and its CommercialInfo must be non-null, since both are dereferenced
        /// without checks. Flags, bank account and email are always copied. Everything from person
        /// type onward is skipped when the commercial info has no person type.
        /// </summary>
        public ExternalOnboardingDataModel(ExternalOnboardingCustomerData customerData) : this()
        {
            var commercialInfo = customerData.CommercialInfo;

            ShouldRequestIdentificationDocument = customerData.ShouldRequestIdentificationDocument;
            ShouldRequestIdentificationSelfieDocument = customerData.ShouldRequestIdentificationSelfieDocument;
            ShouldRequestBusinessActivity = commercialInfo.IsBusinessActivityRequired;
            // Replaces the instance made by the parameterless constructor, so this becomes null
            // when the customer data has no bank account info.
            BankAccountInfo = customerData.BankAccountInfo;
            Email = commercialInfo.Email;
            // When the shared onboarding data is absent, the null-conditional leaves both message
            // flags null rather than false.
            ShouldShowRequestDocumentMessage = SharedExternalOnboarding.Data?.ShouldShowRequestDocumentMessage;
            ShouldShowRequestActivationMessage = SharedExternalOnboarding.Data?.ShouldShowRequestActivationMessage;

            // With no person type, name, documents, business activity and address fields keep
            // their defaults, and Address stays an empty object.
            if (StringUtils.IsNullOrEmpty(commercialInfo.PersonType))
            {
                return;
            }
            
            PersonType = commercialInfo.PersonTypeEnum;
            MobilePhone = commercialInfo.MobilePhone;
            Name = commercialInfo.Name;

            // Any value other than FISICA takes the company branch, so the document goes to Cnpj
            // together with the company name.
            if (PersonType == PersonTypeEnum.FISICA)
            {
                Cpf = commercialInfo.CpfCnpj;

                // BirthDate is reformatted only when present; otherwise it stays null.
                if (!StringUtils.IsNullOrEmpty(commercialInfo.BirthDate))
                {
                    BirthDate = DateFormat.GetDateStringFormatted(commercialInfo.BirthDate);
                }
            }
            else
            {
                Cnpj = commercialInfo.CpfCnpj;
                Company = commercialInfo.Company;

                if (!StringUtils.IsNullOrEmpty(commercialInfo.CompanyType))
                {
                    CompanyType = commercialInfo.CompanyTypeEnum;
                }
            }

            // Type and description are copied only together with the activity itself, so a
            // description without an activity is dropped.
            if (commercialInfo.BusinessActivity != null)
            {
                BusinessActivity = commercialInfo.BusinessActivity;
                BusinessActivityType = commercialInfo.BusinessActivity.TypeEnum;
                BusinessActivityDescription = commercialInfo.BusinessActivityDescription;
            }

            // Address exists here only because this constructor chains to the parameterless one
            // first; without that chaining these writes would throw.
            Address.PostalCode = commercialInfo.PostalCode;
            Address.Address = commercialInfo.Address;
            Address.Number = commercialInfo.AddressNumber;
            Address.Province = commercialInfo.Province;
            Address.Complement = commercialInfo.Complement;

            var cityObject = commercialInfo.CityObject;

            // City name, id and state all come from one city object; when it is missing, all three
            // stay unset.
            if (cityObject is not null)
            {
                Address.CityName = cityObject.Name;
                Address.CityId = cityObject.Id;
                Address.Uf = cityObject.State;
            }
        }

        /// <summary>
        /// Ensures Address and BankAccountInfo are non-null right after construction, so later code
        /// can write into them directly.
        /// </summary>
        public ExternalOnboardingDataModel()
        {
            Address = new AddressModel();
            BankAccountInfo = new BankAccountInfoModel();
        }

        /// <summary>
        /// RevenueService wins when it carries a company type, which EnumUtils converts. Otherwise
        /// the stored CompanyType is returned, and that may be null.
        /// </summary>
        public CompanyType? GetCompanyType()
        {
            if (ObjectUtils.IsNotNull(RevenueService) && ObjectUtils.IsNotNull(RevenueService.CompanyType))
            {
                return EnumUtils.GetEnum<CompanyType>(RevenueService.CompanyType);
            }

            return CompanyType;
        }

        public bool IsMeiOrIndividual()
        {
            // True only for MEI or INDIVIDUAL. GetCompanyType may be called twice, and a null
            // company type gives false.
            return GetCompanyType() == Core.CompanyType.MEI || GetCompanyType() == Core.CompanyType.INDIVIDUAL;
        }

        /// <summary>
        /// Only street, number and province are checked, and whitespace-only values count as
        /// missing. Postal code, complement and city are not required.
        /// </summary>
        public bool IsAddressCompleted()
        {
            return !StringUtils.IsNullOrWhiteSpace(Address.Address)
                   && !StringUtils.IsNullOrWhiteSpace(Address.Number)
                   && !StringUtils.IsNullOrWhiteSpace(Address.Province);
        }

        public ExternalOnboardingRegisterCommercialInfoRequestModel BuildCommercialInfo()
        {
            // Document and phone are reduced to digits, and birth date is reformatted for the API.
            // Emoji and symbols are stripped from the complement, and business activity is sent by
            // id only. A null PersonType gives an empty string here, because Nullable ToString
            // returns "" when there is no value.
            return new ExternalOnboardingRegisterCommercialInfoRequestModel()
            {
                PersonType = PersonType.ToString(),
                CompanyType = GetCompanyType()?.ToString(),
                CpfCnpj = StringUtils.RemoveAllExceptNumbers(CpfCnpj),
                BirthDate = DateFormat.GetDateStringFormattedToAPI(BirthDate),
                Name = Name,
                Company = Company,
                Email = Email,
                MobilePhone = StringUtils.RemoveAllExceptNumbers(MobilePhone),
                BusinessActivity = BusinessActivity?.Id,
                BusinessActivityDescription = BusinessActivityDescription,
                PostalCode = Address.PostalCode,
                Address = Address.Address,
                AddressNumber = Address.Number,
                Complement = StringUtils.RemoveEmojiAndSymbolFromString(Address.Complement),
                Province = Address.Province,
                CityId = Address.CityId,
                Uf = Address.Uf
            };
        }
    }
}
