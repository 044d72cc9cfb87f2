/*
 * Tallies a batch anticipation send, deriving totals and all-or-nothing checks from the three
 * counters.
 */
namespace Garmero.Core
{
	public class BatchAnticipationResultModel
	{
		#region [ PROPERTIES ]

		public int SentFailedCount { get; set; }
		public int SentSuccessfulCount { get; set; }
		public int TotalToSent { get; set; }
		public AnticipationModel AnticipationToSignTerms { get; set; }
		public int TotalProcessed => SentSuccessfulCount + SentFailedCount;
		/// <summary>
		/// With TotalToSent 0 and no failures, this and AllItemsAnticipated are both true.
		/// </summary>
		public bool AllAnticipationsFailed => TotalToSent == SentFailedCount;
		public bool AllItemsAnticipated => TotalToSent == SentSuccessfulCount;
		#endregion
}
}
