/*
 * Copies the result of a revenue-registry lookup into the user's commercial info, changing the
 * object passed in. For a physical person only the name and person type are copied, and the method
 * stops there. For anyone else, each field is overwritten only when the registry supplied a value,
 * so blank registry fields keep what the user already had.
 */
using Garmero.Core.Models.AccountConfiguration.Information.Commercial;

namespace Garmero.Core.Services
{
    public static class CommercialInfoService
    {
        public static void SetRevenueRegisterService(CommercialInfoDTO commercialInfo, RevenueRegisterServiceDTO revenueRegisterService)
        {
            // Compares against the enum's name as text, so PersonType must hold exactly that
            // string to take the physical-person path.
            if (revenueRegisterService.PersonType == PersonTypeEnum.FISICA.ToString())
            {
                commercialInfo.Name = revenueRegisterService.Name;
                commercialInfo.PersonType = revenueRegisterService.PersonType;

                return;
            }

            // A null list leaves both the company options and the chosen company untouched.
            if (revenueRegisterService.CompanyNames != null)
            {
                commercialInfo.CompanyNames = revenueRegisterService.CompanyNames;
                // Keeps the user's chosen company name if the registry still lists it or lists
                // none, otherwise falls back to the first one.
                if (revenueRegisterService.CompanyNames.Count > 0 && !revenueRegisterService.CompanyNames.Contains(commercialInfo.Company))
                {
                    commercialInfo.Company = revenueRegisterService.CompanyNames[0];
                }
            }

            if (revenueRegisterService.CompanyTypeOptions != null)
            {
                commercialInfo.CompanyTypeOptions = revenueRegisterService.CompanyTypeOptions;
            }

            // Unlike the fields below, the registry company type fills only a blank user value and
            // never replaces an existing one.
            if (StringUtils.IsNullOrWhiteSpace(commercialInfo.CompanyTypeRevenueService) &&
                revenueRegisterService.CompanyType != null)
            {
                commercialInfo.CompanyTypeRevenueService = revenueRegisterService.CompanyType;
            }

            // Only the city's Id is stored, not the city object.
            if (revenueRegisterService.City != null)
            {
                commercialInfo.City = revenueRegisterService.City.Id;
            }

            // Phone and every address field below follow the same rule: a null, empty or
            // whitespace registry value keeps the current value.
            if (!StringUtils.IsNullOrWhiteSpace(revenueRegisterService.Phone))
            {
                commercialInfo.Phone = revenueRegisterService.Phone;
            }

            if (!StringUtils.IsNullOrWhiteSpace(revenueRegisterService.Address))
            {
                commercialInfo.Address = revenueRegisterService.Address;
            }

            if (!StringUtils.IsNullOrWhiteSpace(revenueRegisterService.AddressNumber))
            {
                commercialInfo.AddressNumber = revenueRegisterService.AddressNumber;
            }

            if (!StringUtils.IsNullOrWhiteSpace(revenueRegisterService.Province))
            {
                commercialInfo.Province = revenueRegisterService.Province;
            }

            if (!StringUtils.IsNullOrWhiteSpace(revenueRegisterService.Complement))
            {
                commercialInfo.Complement = revenueRegisterService.Complement;
            }

            if (!StringUtils.IsNullOrWhiteSpace(revenueRegisterService.PostalCode))
            {
                commercialInfo.PostalCode = revenueRegisterService.PostalCode;
            }
        }
    }
}
