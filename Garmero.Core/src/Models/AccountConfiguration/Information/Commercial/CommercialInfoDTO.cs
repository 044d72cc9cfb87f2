/*
 * Carries the account holder's commercial registration data, including revenue-service values,
 * company name and type options, the business activity and any attached critical action. Status,
 * person type and company type arrive as strings and are parsed by EnumUtils on each read. The
 * helper methods answer questions from those parsed values and from the city object.
 */
using System.Collections.Generic;
using Garmero.Core.Models.AccountConfiguration.Information.Commercial.Enums;
using Garmero.Core.Models.CriticalAction.Authorization;
using Newtonsoft.Json;

namespace Garmero.Core.Models.AccountConfiguration.Information.Commercial
{
    public class CommercialInfoDTO
    {
        public string @object { get; set; }
        public string Id { get; set; }
        public string TradingName { get; set; }
        public string Status { get; set; }
        public string PersonType { get; set; }
        public string CompanyType { get; set; }
        public string Company { get; set; }
        public string CpfCnpj { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string MobilePhone { get; set; }
        public string PostalCode { get; set; }
        public string Address { get; set; }
        public string AddressNumber { get; set; }
        public string Complement { get; set; }
        public string Province { get; set; }
        /// <summary>
        /// City is typed as object, so its shape is not fixed here; CityObject holds the typed city
        /// that GetCityNameWithStateCode reads.
        /// </summary>
        public object City { get; set; }
        public CityModel CityObject { get; set; }
        public string Name { get; set; }
        public string BirthDate { get; set; }
        public string DenialReason { get; set; }
        public string NameRevenueService { get; set; }
        public string CompanyTypeRevenueService { get; set; }
        public List<string> CompanyNames { get; set; }
        public List<string> CompanyTypeOptions { get; set; }
        public string CommercialActivityDescription { get; set; }
        public string BusinessActivityDescription { get; set; }
        public BusinessActivityModel BusinessActivity { get; set; }
        public CriticalActionModel CriticalAction { get; set; }


        /// <summary>
        /// Setting the enum rewrites the PersonType string, which backs every later read.
        /// </summary>
        public PersonTypeEnum PersonTypeEnum
        {
            get { return EnumUtils.GetEnum<PersonTypeEnum>(PersonType); }
            set { PersonType = value.ToString(); }
        }

        public CommercialInfoStatus CommercialInfoStatus => EnumUtils.GetEnum<CommercialInfoStatus>(Status);

        public CompanyType CompanyTypeEnum => EnumUtils.GetEnum<CompanyType>(CompanyType);

        public bool IsBusinessActivityRequired { get; set; }

        /// <summary>
        /// IsFisica and IsJuridica compare against the same parsed value, so at most one of them is
        /// true.
        /// </summary>
        public bool IsFisica()
        {
            return PersonTypeEnum == PersonTypeEnum.FISICA;
        }

        /// <summary>
        /// Returns null when no city object is set; otherwise the city's name with district and
        /// state code.
        /// </summary>
        public string GetCityNameWithStateCode()
        {
            if (CityObject.IsNull()) return null;
            return CityObject.NameWithDistrictAndStateCode;
        }

        public bool IsJuridica()
        {
            return PersonTypeEnum == PersonTypeEnum.JURIDICA;
        }

        /// <summary>
        /// Looks only at CommercialActivityDescription, not at BusinessActivity or
        /// BusinessActivityDescription.
        /// </summary>
        public bool HasCommercialActivity()
        {
            return CommercialActivityDescription.IsNotNull();
        }
    }
}
