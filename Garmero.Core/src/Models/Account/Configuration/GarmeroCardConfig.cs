/*
 * Groups the Elo and Garmero card flags with the Acesso and Elo fee settings; either fee object
 * may be null when not set.
 */
using Newtonsoft.Json;

namespace Garmero.Core.Models.Account.Configuration
{
    public class GarmeroCardConfig
    {
        public bool EloCardEnabled { get; set; }
        public bool GarmeroCardDisabled { get; set; }
        public AcessoCardFeeConfig AcessoFeeConfig { get; set; }
        public EloCardFeeConfig EloFeeConfig { get; set; }
    }
}
