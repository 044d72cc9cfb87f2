/*
 * Field kinds for input handling, from document numbers and contacts to bank, monetary, percentage
 * and code fields; values count from 0.
 */
namespace Garmero.Droid.Managers
{
    public enum InputType
    {
        CPF,
        CNPJ,
        CPF_CNPJ,
        EMAIL,
        MOBILE_PHONE,
        MONETARY,
        BANK_ACCOUNT_AGENCY,
        BANK_ACCOUNT_NUMBER,
        BANK_ACCOUNT_DIGIT,
        PERCENTAGE,
        PERSON_NAME,
        CRITICAL_ACTION_CODE
    }
}
