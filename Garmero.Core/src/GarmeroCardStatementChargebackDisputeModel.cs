/*
 * Describes the state of a chargeback dispute; ConfirmedDateFormatted formats ConfirmedDate
 * through DateFormat each time it is read.
 */
namespace Garmero.Core
{
	public class GarmeroCardStatementChargebackDisputeModel
	{
		#region [ PROPERTIES ]
		public string RefusalReason { get; set; }
		public string ConfirmedDate { get; set; }
		public bool IsDone { get; set; }
		public bool IsDisputeLost { get; set; }
		public bool IsInProgressRequested { get; set; }

		public string ConfirmedDateFormatted => DateFormat.GetDateStringFormatted( ConfirmedDate );
		#endregion
	}
}
