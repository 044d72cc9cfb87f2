/*
 * Lists the four statuses that count as awaiting a critical action for bank account info; each
 * call returns a new array.
 */
namespace Garmero.Core
{
    public static class BankAccountInfoStatusMethods
    {
        public static StatusEnum[] AwaitingCriticalActionList()
        {
            return new[]
            {
                StatusEnum.AWAITING_ACTION_AUTHORIZATION,
                StatusEnum.AWAITING_BANK_ACCOUNT_UPDATE,
                StatusEnum.AWAITING_BANK_ACCOUNT_INSERT,
                StatusEnum.AWAITING_BANK_ACCOUNT_DELETE
            };
        }
    }
}
