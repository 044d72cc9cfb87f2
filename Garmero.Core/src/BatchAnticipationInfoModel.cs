/*
 * Holds the balances, boleto limit and flags that decide whether anticipation, boleto anticipation
 * included, is open to the customer, plus the customer's register status; it is plain data with no
 * logic of its own.
 */
namespace Garmero.Core
{
	public class BatchAnticipationInfoModel
	{
		#region [ PROPERTIES ]

		public decimal TotalBalanceAvailable { get; set; }
		public decimal CreditCardBalanceAvailable { get; set; }
		public decimal BoletoBalanceAvailable { get; set; }
		public decimal BoletoLimitAvailable { get; set; }
		public bool CanAnticipate { get; set; }
		public bool CanAnticipateBoleto { get; set; }
		public bool HasCreatedPayments { get; set; }
		public bool HasAlreadyAnticipated { get; set; }
		public bool HasPartnerSettlementAwaitingCreditForTooLong { get; set; }
		public bool HasCustomerWithIncompleteAddress { get; set; }
		public RegisterStatusModel CustomerRegisterStatus { get; set; }
#endregion
}
}
