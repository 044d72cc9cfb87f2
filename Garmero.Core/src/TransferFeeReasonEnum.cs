/*
 * Reasons a transfer fee applies; NONE is 0, the default.
 */
namespace Garmero.Core
{
    public enum TransferFeeReasonEnum
    {
        NONE,
        NOT_MAIN_ACCOUNT,
        VALUE,
        CUSTOMER_IS_NOT_BANK_ACCOUNT_OWNER
    }
}
