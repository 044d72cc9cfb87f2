/*
 * Input kinds for a cross edit text, ranging from plain text to formatted document, date, contact
 * and bank fields; TEXT is value 0 and so the default.
 */
namespace Garmero.Droid
{
    public enum CrossEditTextInputType
    {
        TEXT,
        CPF,
        BIRTH_DATE,
        EMAIL,
        POSTAL_CODE,
        SELECT,
        PASSWORD,
        MOBILE_PHONE,
        PERSON_NAME,
        CNPJ,
        DESCRIPTION,
        CPF_CNPJ,
        COMPANY_NAME,
        BANK_AGENCY,
        BANK_ACCOUNT_NUMBER,
        BANK_ACCOUNT_DIGIT
    }
}
