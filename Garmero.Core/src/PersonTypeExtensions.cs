/*
 * Natural and legal person checks on PersonTypeEnum, plus the Brazilian document name. Any value
 * other than FISICA is labelled CNPJ.
 */
namespace Garmero.Core
{
    public static class PersonTypeExtensions
    {
        public static bool IsNaturalPerson(this PersonTypeEnum personType)
        {
            return personType == PersonTypeEnum.FISICA;
        }

        public static bool IsLegalPerson(this PersonTypeEnum personType)
        {
            return personType == PersonTypeEnum.JURIDICA;
        }

        public static string TranslateDocumentType(this PersonTypeEnum personType)
        {
            return personType.IsNaturalPerson() ? "CPF" : "CNPJ";
        }
    }
}
