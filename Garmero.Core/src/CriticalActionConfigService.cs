/*
 * Maps a config key string to the CriticalActionType that disables the matching feature, e.g.
 * "transfer" gives DISABLE_TRANSFER.
 */
namespace Garmero.Core
{
    public class CriticalActionConfigService
    {
        public static CriticalActionType GetTypeFromConfig(string config)
        {
            switch (config)
            {
                case "bankAccountUpdate":
                    return CriticalActionType.DISABLE_BANK_ACCOUNT_UPDATE;
                case "commercialInfoUpdate":
                    return CriticalActionType.DISABLE_COMMERCIAL_INFO_UPDATE;
                case "transfer":
                    return CriticalActionType.DISABLE_TRANSFER;
                case "bill":
                    return CriticalActionType.DISABLE_BILL;
                case "garmeroCardRecharge":
                    return CriticalActionType.DISABLE_GARMERO_CARD_RECHARGE;
                // Keys are matched case-sensitively; unknown keys and null fall through to NONE.
                default:
                    return CriticalActionType.NONE;
            }
        }
    }
}
