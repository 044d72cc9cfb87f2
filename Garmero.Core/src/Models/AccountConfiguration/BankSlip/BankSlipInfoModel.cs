/*
 * Carries boleto instruction text and whether this entry is the default.
 */
namespace Garmero.Core.Models.AccountConfiguration.BankSlip
{
    public class BankSlipInfoModel
    {
        public string Instructions { get; set; }
        public bool IsDefault { get; set; }
    }
}
