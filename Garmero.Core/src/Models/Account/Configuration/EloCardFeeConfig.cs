/*
 * Elo card request, withdrawal, international purchase and annuity fees as values or percentages,
 * each nullable so a fee can be left unset.
 */
namespace Garmero.Core.Models.Account.Configuration
{
	public class EloCardFeeConfig
	{
		public decimal? RequestFeeValue { get; set; }
		public decimal? NationalCashWithdrawalFeeValue { get; set; }
		public decimal? InternationalCashWithdrawalProcessingFeePercentage { get; set; }
		public decimal? InternationalCashWithdrawalExchangeFeeValue { get; set; }
		public decimal? InternationalPurchaseWithdrawalFeePercentage { get; set; }
		public decimal? AnnuityValue { get; set; }
	}
}
