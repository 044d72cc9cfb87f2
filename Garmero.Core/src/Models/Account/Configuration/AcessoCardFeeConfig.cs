/*
 * Holds optional fee values for Acesso card requests and cash withdrawals; either may be null.
 */
using Newtonsoft.Json;

namespace Garmero.Core.Models.Account.Configuration
{
    public class AcessoCardFeeConfig
    {
        public decimal? RequestFeeValue { get; set; }
        public decimal? CashWithdrawalFeeValue { get; set; }
    }
}
