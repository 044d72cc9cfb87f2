/*
 * Provides extension checks that each compare a charge type with exactly one enum value: DETACHED,
 * RECURRENT or INSTALLMENT. This lets callers write a named test instead of an equality check.
 */
namespace Garmero.Core
{
    public static class ChargeTypeEnumMethods
    {
        public static bool IsDetached(this ChargeTypeEnum chargeTypeEnum)
        {
            return chargeTypeEnum == ChargeTypeEnum.DETACHED;
        }

        public static bool IsRecurrent(this ChargeTypeEnum chargeTypeEnum)
        {
            return chargeTypeEnum == ChargeTypeEnum.RECURRENT;
        }

        public static bool IsInstallment(this ChargeTypeEnum chargeTypeEnum)
        {
            return chargeTypeEnum == ChargeTypeEnum.INSTALLMENT;
        }
    }
}
