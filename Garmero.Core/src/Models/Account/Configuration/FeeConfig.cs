/*
 * Invoice and transfer fee amounts, plus a flag for always charging the transfer fee.
 */
namespace Garmero.Core.Models.Account.Configuration
{
	public class FeeConfig
	{
		public decimal InvoiceFee { get; set; }
		public decimal TransferFee { get; set; }
		public bool AlwaysChargeTransferFee { get; set; }
	}
}
