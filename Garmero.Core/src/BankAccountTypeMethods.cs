/*
 * Adds an extension check that is true only for the CONTA_POUPANCA bank account type.
 */
namespace Garmero.Core
{
    public static class BankAccountTypeMethods
    {
        public static bool IsPoupanca(this BankAccountType bankAccountType)
        {
            return bankAccountType.Equals(BankAccountType.CONTA_POUPANCA);
        }
    }
}
