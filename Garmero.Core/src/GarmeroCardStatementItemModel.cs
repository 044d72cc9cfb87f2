/*
 * Represents one card statement entry with its amount, refund and chargeback flags, establishment
 * and dispute. Date is a string parsed on each read, once without the time and once with it.
 */
namespace Garmero.Core
{
	public class GarmeroCardStatementItemModel
	{
		#region [ PROPERTIES ]
		public string Id { get; set; }
		public string Date { get; set; }
		public decimal TotalAmount { get; set; }
		public bool Refunded { get; set; }
		public bool CanRequestChargeback { get; set; }
		public bool IsOffline { get; set; }
		public bool IsRelatedToPurchaseTypes { get; set; }
		public bool CanRequestChargebackDocuments { get; set; }

		public GarmeroCardEstablishmentModel Establishment { get; set; }
        public GarmeroCardStatementChargebackDisputeModel ChargebackDispute { get; set; }

		public System.DateTime DateWithoutTime => DateFormat.GetDateWithoutTimeFromString( Date );
        public System.DateTime DateTime => DateFormat.GetDateFromString( Date );

        public string DateTimeFormatted
        {
            get
            {
                // The date part comes from the day-only value and the hours and minutes from the
                // full one, joined by " às ", so Date is parsed twice per call.
                var dateString 	= DateFormat.GetDateFormatted( DateWithoutTime );
                var hourString	= DateFormat.TimeWithoutSeconds( DateTime );
                return dateString + " às " + hourString;
			}
        }
        #endregion
    }
}
