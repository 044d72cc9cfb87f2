/*
 * Holds bank slip fee values; RemainingDays is nullable, so it may be absent.
 */
using Newtonsoft.Json;

namespace Garmero.Core.Models
{
    public class BankSlipFeeModel
    {
        public int? RemainingDays { get; set; }
        public decimal DefaultValue { get; set; }
        public decimal DiscountValue { get; set; }
        public decimal DiscountValueInvited { get; set; }
    }
}
