/*
 * Answers questions about the customer's commercial registration by reading
 * UserSharedSettings.CommercialInfo afresh on every call. No member checks for a missing record,
 * so each one throws when it is absent. The MEI and individual checks go through CompanyTypeEnum,
 * while IsJuridica asks the record itself.
 */
using Garmero.Core.Managers;
using Garmero.Core.Models.AccountConfiguration.Information.Commercial;

namespace Garmero.Core {

    public class SharedCustomerInfo {
        private static CommercialInfoDTO CommercialInfo {
            get {
                return UserSharedSettings.CommercialInfo;
            }
        }

        public static bool IsMei() {
            return CommercialInfo.CompanyTypeEnum.IsMEI();
        }

        public static bool IsIndividual() {
            return CommercialInfo.CompanyTypeEnum.IsIndividual();
        }

        public static bool IsJuridica() {
            return CommercialInfo.IsJuridica();
        }

        public static string Name {
            get {
                return CommercialInfo.Name;
            }
        }

        /// <summary>
        /// Delegates to GetFirstWord on the full Name, so it throws when Name is null only if that
        /// helper does.
        /// </summary>
        public static string FirstName {
            get {
                return CommercialInfo.Name.GetFirstWord();
            }
        }

        public static string Email {
            get {
                return CommercialInfo.Email;
            }
        }

        public static string Company {
            get {
                return CommercialInfo.Company;
            }
        }

        public static string CpfCnpj {
            get {
                return CommercialInfo.CpfCnpj;
            }
        }

        /// <summary>
        /// Formatting of the city and state is left to the record's GetCityNameWithStateCode.
        /// </summary>
        public static string CityNameWithStateCode {
            get {
                return CommercialInfo.GetCityNameWithStateCode();
            }
        }

        public static CityModel City {
            get {
                return CommercialInfo.CityObject;
            }
        }
    }
}
