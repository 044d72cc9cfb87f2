/*
 * Provides extension checks that each compare a company type with exactly one value, MEI or
 * INDIVIDUAL.
 */
namespace Garmero.Core
{
    public static class CompanyTypeMethods
    {
        public static bool IsMEI(this CompanyType companyTypeEnum)
        {
            return companyTypeEnum == CompanyType.MEI;
        }

        public static bool IsIndividual(this CompanyType companyTypeEnum)
        {
            return companyTypeEnum == CompanyType.INDIVIDUAL;
        }
    }
}
