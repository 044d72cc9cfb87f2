/*
 * Registration steps in declared order, ending with NONE at 4.
 */
namespace Garmero.Core
{
    public enum RegisterStepsEnum
    {
        ACTIVATION,
        COMMERCIAL_INFO,
        BANK_ACCOUNT,
        DOCUMENTS,
        NONE
    }
}
